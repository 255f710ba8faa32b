using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does Unity's part: launches the game, then runs one action for each argument and prints what
/// the player would see.
/// </summary>
public static class Program
{
    const float FrameTime = 1 / 60f;

    public static void Main(string[] args)
    {
        Scenes.Launch();
        Host.Frame(FrameTime);
        Host.LoadScene(Scenes.Game);
        Host.Frame(FrameTime);
        Console.WriteLine("start: " + State());
        foreach (string action in args)
        {
            Run(action);
            Console.WriteLine(action + ": " + State());
        }
    }

    /// <summary>
    /// left, right: a tap on that half of the screen; swipe-left, swipe-right, swipe-up, swipe-down;
    /// crash: running into the barrier; menu, game: loading that scene; a button's name: a click on
    /// it; a number: that many idle frames.
    /// </summary>
    public static void Run(string action)
    {
        int frames = 1;
        if (action == "left" || action == "right")
        {
            Input.mousePosition = new Vector3(Screen.width * (action == "left" ? 0.25f : 0.75f), Screen.height / 2, 0);
            Input.mouseButtonDown = true;
        }
        else if (action.StartsWith("swipe-"))
        {
            Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2);
            Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = start } };
            Host.Frame(FrameTime);
            int dx = action == "swipe-right" ? 100 : action == "swipe-left" ? -100 : 0;
            int dy = action == "swipe-up" ? 100 : action == "swipe-down" ? -100 : 0;
            Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(start.x + dx, start.y + dy) } };
        }
        else if (action == "crash")
        {
            Host.Trigger(Scenes.barrier, Scenes.player.GetComponent<Collider>());
        }
        else if (action == "menu" || action == "game")
        {
            Host.LoadScene(action == "menu" ? Scenes.Menu : Scenes.Game);
        }
        else if (!int.TryParse(action, out frames))
        {
            Scenes.clicks[action]();
            frames = 1;
        }
        for (int i = 0; i < frames; i++) Host.Frame(FrameTime);
    }

    /// <summary>
    /// The avatar's angle around the pipe, 0 to 359 degrees.
    /// </summary>
    public static double AvatarAngle()
    {
        Quaternion q = Scenes.rotater.localRotation;
        return (Math.Round(Math.Atan2(q.x, q.w) * 360 / Math.PI) + 360) % 360;
    }

    static string State()
    {
        GameManager gm = GameManager.Instance;
        TutorialManager tutorial = TutorialManager.Instance;
        int step = (int)typeof(TutorialManager).GetField("stepIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tutorial);
        Quest quest = QuestsManager.Instance.quest;
        LocalizationManagement localization = LocalizationManagement.instance;
        return string.Format("distance {0:0.0} | score {1} | avatar {2:0}° {3} | input {4} | tutorial {5} | quest {6} | banner {7} | language {8}",
            gm == null ? 0 : gm.distancePassed, Scenes.scoreLabel.text, AvatarAngle(), Scenes.avatar == null ? "gone" : "alive",
            SwipeDetector.inputType, tutorial.firstLaunch ? "step " + step : "done", quest == null ? "none" : quest.Description,
            GoogleMobileADS.Instance.bannerView.shown ? "shown" : "hidden", localization.GetIsReady() ? localization.LocalizationLoaded.ToString() : "none");
    }
}
