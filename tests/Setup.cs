using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>Points saved data at a new empty folder and clears the engine.</summary>
    public static void NewSave()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "platformer-tests", Guid.NewGuid().ToString());
        Engine.Reset();
    }
}
