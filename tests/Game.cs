using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Jalrinor.Boxing;
using Jalrinor.Plugins;
using Jalrinor.System.Managers;
using Jalrinor.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host does: levels, clicks, the back key and frames. The game's state is
/// global, so tests run one at a time, each from the seed.
/// </summary>
static class Game
{
    public static StringWriter Log = new StringWriter();

    [ModuleInitializer]
    internal static void Init()
    {
        string path = Path.Combine(Path.GetTempPath(), "boxing-tests-" + Guid.NewGuid());
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("BOXING_DATA_PATH", path);
    }

    /// <summary>
    /// The seed's database, no saved preferences, the run's preferences and choices anew, and a fresh log.
    /// </summary>
    public static void Fresh()
    {
        WaitForWorker();
        foreach (string file in new[] { "boxing.db", "BoxingPref.json" })
        {
            File.Delete(Path.Combine(Environment.GetEnvironmentVariable("BOXING_DATA_PATH"), file));
        }
        foreach (Type type in new[] { typeof(BoxingPref), typeof(BoxingMem) })
        {
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        Time.timeScale = 1;
        Application.quitRequested = false;
        Platform.fullScreenSmallShowing = false;
        Log = new StringWriter();
        Console.SetOut(Log);
    }

    /// <summary>
    /// The worker runs in order, so all saves handed in before have run once this returns.
    /// </summary>
    public static void WaitForWorker()
    {
        ManualResetEventSlim done = new ManualResetEventSlim();
        YxThreadHandler.GetInstance().Run<object>(() => { done.Set(); return null; });
        Assert.True(done.Wait(5000));
    }

    public static void Load(string level)
    {
        Application.LoadLevel(level);
        EngineLoop.Step();
    }

    public static GameObject Find(string name, int n = 1)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>().Where(go => go.name == name).Skip(n - 1).FirstOrDefault();
    }

    /// <summary>
    /// A click on the Nth widget of that name, or on a bare one; then a frame for a level load.
    /// </summary>
    public static void Click(string name, int n = 1)
    {
        GameObject widget = Find(name, n);
        if (widget == null)
        {
            widget = new GameObject(name);
            widget.AddComponent<UIEvent>();
        }
        widget.SendMessage("OnClick");
        EngineLoop.Step();
    }

    /// <summary>
    /// The back key, a second after the last so that the debounce lets it through.
    /// </summary>
    public static void Back()
    {
        Time.realtimeSinceStartup += 1;
        Input.Press(KeyCode.Escape);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    /// <summary>
    /// A forearm of the other boxer lands on the boxer's part, past the punch cooldown.
    /// </summary>
    public static void Hit(string boxer, string part)
    {
        Time.time += 0.5f;
        GameObject[] all = Resources.FindObjectsOfTypeAll<GameObject>();
        GameObject forearm = all.First(go => go.name == "Bip001 L Forearm" && go.transform.root.name != boxer);
        all.First(go => go.name == "Bip001 " + part && go.transform.root.name == boxer).SendMessage("OnTriggerEnter", forearm.GetComponent<Collider>());
    }

    public static string Level { get { return Application.loadedLevelName; } }

    public static string Screen { get { return BoxingUIEpic.GetInstance().potentate.Name; } }

    public static string Dialog
    {
        get
        {
            Character minister = BoxingUIEpic.GetInstance().potentate.minister;
            return minister == null ? null : minister.Name;
        }
    }

    public static Player Player { get { return BoxingSqlite.GetInstance().GetPlayer(); } }

    public static BoxingPref Pref { get { return BoxingPref.GetInstance(); } }

    /// <summary>
    /// How often the game printed the text since Fresh.
    /// </summary>
    public static int Printed(string text)
    {
        return Log.ToString().Split(text).Length - 1;
    }
}
