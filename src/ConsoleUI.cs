using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen log console: shows the latest maxLines lines in a Text.
/// </summary>
public class ConsoleUI : MonoBehaviour
{
    public Text output;
    public int maxLines = 10;

    private List<string> lines = new List<string>();

    public void AddNewOutputLine(string line)
    {
        lines.Add(line);
        if (lines.Count > maxLines)
        {
            lines.RemoveAt(0);
        }
        output.text = string.Join("\n", lines);
    }
}
