using UnityEngine;

/// <summary>
/// The game's log. Each line goes to Debug.Log, so the on-screen console (LoggerHelper) gets it too.
/// </summary>
public class Console
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
