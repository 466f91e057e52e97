// The start: does the host's part, starting what Unity would start for the game's scripts.
using System;
using System.Threading;
using MiroRix.UI;
using MiroRix.Utils;
using UnityEngine;

public class Program {
    public static void Main() {
        Host.RunInitMethods();

        ProjectRomeSettings settings = ProjectRomeSettings.Instance;
        Console.WriteLine("build type: " + settings.buildType);
        Console.WriteLine("platform type: " + settings.platformType);
        Console.WriteLine("DLC 1 active: " + settings.IsDLC1Active());
        Console.WriteLine("latest URL: " + settings.GetLatestURL());
        Host.NextFrame();

        Debug.LogWarning("Example warning");
        Debug.LogError("Example error");
        RunFrames();
        Console.WriteLine("log file: " + LogReporter.Instance.GetLogFilePath());

        // The scene's part: a window manager with its window holder.
        WindowManager windowManager = new GameObject("WindowManager").AddComponent<WindowManager>();
        windowManager.windowHolder = new GameObject("WindowHolder").transform;
        windowManager.OpenWindow<GameWindow>();
        RunFrames();
        Console.WriteLine("current window: " + windowManager.GetCurrentWindow().name + ", state: " + windowManager.state);
        windowManager.CloseWindow();
        RunFrames();
        Console.WriteLine("after close, state: " + windowManager.state);
    }

    // Advances frames until no coroutine runs.
    static void RunFrames() {
        while (Host.NextFrame()) {
            Thread.Sleep(16);
        }
    }
}

public class GameWindow : Window {
}
