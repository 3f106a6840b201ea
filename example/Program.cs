// The host's part: what the Unity player does for the game. Loads the first scene ("Main"), runs the
// frame loop at 1/60 s, turns typed commands into touches, taps and pauses, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main steps frames itself: one after loading, one after each recognised command, and one per step
/// of a wait.
/// </summary>
public static class Program
{
    /// <summary>
    /// One simulated frame of 1/60 s; wait turns seconds into a count of these, and each one sleeps
    /// about 16 ms of real time.
    /// </summary>
    private const float FRAME = 1f / 60f;

    public static void Main(string[] args)
    {
        // The backend stand-in runs beside the game, on the port of the game's server setting.
        // Its players are kept beside the save data; when that port is taken, the backend already
        // listening there is used.
        EvrarioServer.Backend backend = new EvrarioServer.Backend();
        backend.StateFile = System.IO.Path.Combine(Application.persistentDataPath, "backend_state.json");
        try
        {
            // Uri.Port gives the scheme's default when the url names no port, e.g. 80 for a plain
            // http url.
            backend.Start(new Uri(Resources.Load<Evrario.ServerSettings>("Settings/Server").url).Port);
        }
        catch (System.Net.HttpListenerException)
        {
            // Only HttpListenerException is caught here; it goes to standard error, so standard
            // output carries just screens and replies.
            Console.Error.WriteLine("the backend's port is taken; using the backend there");
        }

        EngineHost.LoadScene("Main");
        EngineHost.Frame(FRAME);
        Console.WriteLine(DescribeScreen());

        string line;
        // Reading stops at end of input (null); that path leaves Main without the Reset and Stop
        // that quit performs.
        while ((line = Console.ReadLine()) != null)
        {
            // At most two parts, the command and the rest, e.g. "tap Menu/Play Button" gives "tap"
            // and "Menu/Play Button"; a blank line gives none.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "quit":
                    // The player ends the game as it quits: every object is destroyed.
                    EngineHost.Reset();
                    backend.Stop();
                    return;
                case "tap":
                    Tap(argument);
                    break;
                case "hold":
                    EngineHost.SetHeld(true);
                    break;
                case "release":
                    EngineHost.SetHeld(false);
                    break;
                case "wait":
                    float seconds;
                    // A missing or unreadable number leaves seconds at 0.
                    float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
                    // At least one frame; e.g. 0.5 s is 30 frames, and the frame after the switch
                    // makes 31 before the screen prints.
                    for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FRAME)); i++)
                    {
                        EngineHost.Frame(FRAME);
                        System.Threading.Thread.Sleep((int)(FRAME * 1000));
                    }
                    break;
                case "offline":
                    EngineHost.Reachability = NetworkReachability.NotReachable;
                    break;
                case "online":
                    EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "pause":
                    EngineHost.Pause(true);
                    break;
                case "resume":
                    EngineHost.Pause(false);
                    break;
                case "screen":
                    break;
                default:
                    Console.WriteLine("commands: tap <name or path>, hold, release, wait <seconds>, offline, online, pause, resume, screen, quit");
                    // Unknown commands skip the frame and screen print below.
                    continue;
            }
            // Every recognised command, screen included, gets one more frame before the screen is
            // printed.
            EngineHost.Frame(FRAME);
            Console.WriteLine(DescribeScreen());
        }
    }

    /// <summary>
    /// Invokes the onClick of the active, interactable button whose object name or path ends with the argument.
    /// </summary>
    private static void Tap(string nameOrPath)
    {
        // Roots is copied first, so changes to the engine's root list cannot disturb the
        // enumeration.
        foreach (GameObject root in new List<GameObject>(EngineHost.Roots))
        {
            foreach (Button button in root.GetComponentsInChildren<Button>())
            {
                // The first match in root and hierarchy order wins; matching is by suffix of the
                // full path, so "Play" also matches "Canvas/Menu/Replay".
                if (button.gameObject.activeInHierarchy && PathOf(button.transform).EndsWith(nameOrPath) && button.interactable)
                {
                    button.onClick.Invoke();
                    return;
                }
            }
        }
        Console.WriteLine("no active button " + nameOrPath);
    }

    private static string PathOf(Transform transform)
    {
        // Builds the path root-first, e.g. Canvas > Menu > Play gives "Canvas/Menu/Play".
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }

    public static string DescribeScreen()
    {
        StringBuilder text = new StringBuilder("----\n");
        foreach (GameObject root in new List<GameObject>(EngineHost.Roots))
        {
            Describe(root.transform, text);
        }
        // The level is printed one-based: GetLevel() returning 0 shows as level 1.
        text.Append("score ").Append(ScoreManager.Instance.score).Append(", level ").Append(LevelManager.Instance.GetLevel() + 1)
            .Append(", rings left ").Append(RingSpawner.Instance.GetRingsLeft()).Append('\n');
        // The record lists are read, not cleared, so an entry reappears on every later screen.
        Record(text, "opened URL", EngineHost.OpenedUrls);
        Record(text, "toast", AndroidNativeFunctions.Toasts);
        Record(text, "share", AndroidNativeShare.Shares);
        Record(text, "notification", Assets.SimpleAndroidNotifications.NotificationManager.Notifications);
        Record(text, "review", AndroidInAppReview.Requests);
        return text.ToString();
    }

    private static void Record(StringBuilder text, string kind, List<string> records)
    {
        foreach (string record in records)
        {
            text.Append(kind).Append(": ").Append(record).Append('\n');
        }
    }

    private static void Describe(Transform transform, StringBuilder text)
    {
        // An inactive object hides its whole subtree.
        if (!transform.gameObject.activeInHierarchy)
        {
            return;
        }
        // Screens and popups head their part of the listing in brackets.
        if (transform.GetComponent<UI.Screen>() != null || transform.GetComponent<Core.Utils.PopupBase>() != null)
        {
            text.Append("[").Append(transform.name).Append("]\n");
        }
        Text label = transform.GetComponent<Text>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            text.Append("  ").Append(label.text).Append('\n');
        }
        if (transform.GetComponent<Button>() != null)
        {
            text.Append("  (button ").Append(transform.name).Append(")\n");
        }
        // Depth-first in sibling order; the listing is flat, with no indentation by depth.
        for (int i = 0; i < transform.childCount; i++)
        {
            Describe(transform.GetChild(i), text);
        }
    }
}
