using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part: registers the scenes, runs the frames and turns typed commands into taps,
/// swipes, keys and a printed screen.
/// </summary>
public static class Host
{
    /// <summary>Starts the app afresh: engine and plug-ins as on a new start, then the Loading scene.</summary>
    public static void Boot(string dataPath = null)
    {
        Engine.Reset();
        DarkTonic.MasterAudio.MasterAudio.Reset();
        Vectrosity.VectorLine.Reset();
        Heyzap.HZInterstitialAd.Reset();
        Heyzap.HZIncentivizedAd.Reset();
        AndroidNotificationManager.Reset();
        AndroidDialog.Reset();
        AndroidInAppPurchaseManager.Reset();
        GooglePlayConnection.Reset();
        GooglePlayManager.Reset();
        AndroidNativeSettings.Reset();
        SPFacebook.Reset();
        Engine.DataPath = dataPath;
        UnityEngine.Random.InitState(3);
        GameScenes.Register();
        Engine.Start("Loading");
    }

    /// <summary>Runs one command line; unknown names print one line and the run goes on.</summary>
    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "click": Click(arg); break;
            case "swipe": Swipe(arg == "left"); break;
            case "scroll": Scroll(arg, float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "key": Escape(); break;
            case "dialog": Dialog(arg == "yes"); break;
            case "background": Engine.ApplicationPause(true); Engine.Frame(); break;
            case "foreground": Engine.ApplicationPause(false); Engine.Frame(); break;
            case "screen": Console.Write(Screen()); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    public static void Wait(float seconds) { Engine.RunFrames(seconds); }

    /// <summary>The active object named NAME, or NAME#K for the K-th of that name in hierarchy order.</summary>
    public static GameObject Find(string spec, Func<GameObject, bool> fits = null)
    {
        string name = spec;
        int k = 1, hash = spec.LastIndexOf('#');
        if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out k)) name = spec.Substring(0, hash);
        else k = 1;
        GameObject g = Engine.Hierarchy().Where(o => o.activeInHierarchy && o.name == name && (fits == null || fits(o))).Skip(k - 1).FirstOrDefault();
        if (g == null) Console.WriteLine("nothing active named " + spec);
        return g;
    }

    static bool Clickable(GameObject g)
    {
        tk2dUIItem i = g.GetComponent<tk2dUIItem>();
        return i != null && i.enabled;
    }

    public static bool Click(string spec)
    {
        GameObject g = Find(spec, Clickable);
        if (g == null) return false;
        g.GetComponent<tk2dUIItem>().SimulateClick();
        Engine.Frame();
        return true;
    }

    /// <summary>A swipe on the race's swipe input: the finger goes a third of the screen left or right.</summary>
    public static bool Swipe(bool left)
    {
        SwipeInputForCar s = UnityEngine.Object.FindObjectOfType<SwipeInputForCar>();
        if (s == null) { Console.WriteLine("nothing active to swipe"); return false; }
        tk2dUIItem item = s.GetComponent<tk2dUIItem>();
        Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        item.Press(start);
        Engine.Frame();
        item.Release(start + new Vector2(left ? -UnityEngine.Screen.width / 3f : UnityEngine.Screen.width / 3f, 0));
        Engine.Frame();
        return true;
    }

    public static bool Scroll(string spec, float value)
    {
        GameObject g = Find(spec, o => o.GetComponent<tk2dUIScrollableArea>() != null);
        if (g == null) return false;
        g.GetComponent<tk2dUIScrollableArea>().Value = value;
        Engine.Frame();
        return true;
    }

    public static void Escape()
    {
        Engine.ReleaseKey(KeyCode.Escape);
        Engine.Frame();
    }

    public static bool Dialog(bool yes)
    {
        if (AndroidDialog.Current == null) { Console.WriteLine("no dialog open"); return false; }
        AndroidDialog.Current.Answer(yes ? AndroidDialogResult.YES : AndroidDialogResult.NO);
        Engine.Frame();
        return true;
    }

    /// <summary>The scene's name, then each active text (name: text) and clickable item ([name]) in hierarchy order.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder("== " + Engine.ActiveScene + "\n");
        foreach (GameObject g in Engine.Hierarchy().Where(o => o.activeInHierarchy))
        {
            tk2dTextMesh t = g.GetComponent<tk2dTextMesh>();
            if (t != null && t.enabled) sb.Append(g.name + ": " + t.text + "\n");
            if (Clickable(g)) sb.Append("[" + g.name + "]\n");
        }
        return sb.ToString();
    }

    /// <summary>The text shown by the active text mesh named NAME (NAME#K), or null.</summary>
    public static string Text(string spec)
    {
        GameObject g = Find(spec, o => o.GetComponent<tk2dTextMesh>() != null);
        return g == null ? null : g.GetComponent<tk2dTextMesh>().text;
    }
}
