// Stand-in for the Android Native plug-in: native pop-ups. A dialog stays open in AndroidDialog.Current
// until the host answers it; a message is only logged.
using System;
using UnityEngine;

public enum AndroidDialogResult { YES, NO }

public class AndroidDialog
{
    public static AndroidDialog Current { get; private set; }

    public event Action<AndroidDialogResult> ActionComplete;

    public string Title { get; private set; }
    public string Message { get; private set; }

    // A new dialog replaces any open one.
    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        Debug.Log("AndroidDialog: " + title + " - " + message + " [" + yes + "/" + no + "]");
        Current = new AndroidDialog { Title = title, Message = message };
        return Current;
    }

    public void Answer(AndroidDialogResult result)
    {
        if (Current == this)
            Current = null;
        ActionComplete?.Invoke(result);
    }

    public static void Reset()
    {
        Current = null;
    }
}

public static class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Debug.Log("AndroidMessage: " + title + " - " + message);
    }
}
