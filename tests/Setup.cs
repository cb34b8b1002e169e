using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>Points saved data at a new empty folder, on Android, and clears the engine.</summary>
    public static void NewSave()
    {
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "platformer-tests", Guid.NewGuid().ToString());
        Engine.Reset();
    }

    /// <summary>What the action writes to the log, where the Android and ad stand-ins write their calls.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static AudioSource Sound { get { return SoundManager.instance.GetComponent<AudioSource>(); } }

    public static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);
    }
}
