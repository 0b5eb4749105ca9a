/*
 * Copies each Unity log message into the on-screen console, prefixed with game time, for example
 * "--12.5: Login failed".
 */
using UnityEngine;

public class LoggerHelper : MonoBehaviour {

    public ConsoleUI console;

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable so no handler outlives the component.
        Application.logMessageReceived += HandleLog;
    }
    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        string n = "--" + Time.time + ": " + logString;
        console.AddNewOutputLine(n);
    }

}
