using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game as the host does, on a persistent folder emptied for each test. The folder is
    /// the same for the whole run, as Const keeps the paths it first reads.
    /// </summary>
    public static class Game
    {
        public static readonly string Persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

        /// <summary>A start of the game; permission is the device's answer (-1 granted, 0 not yet, 1 denied for good).</summary>
        public static void Start(string scene = null, bool keepData = false, int permission = -1)
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Persistent);
            if (!keepData && Directory.Exists(Persistent)) Directory.Delete(Persistent, true);
            Directory.CreateDirectory(Persistent);
            TreasureData.Events.Clear();
            NoodlePermissionGranter.Status = permission;
            NoodlePermissionGranter.NextGrant = true;
            NoodlePermissionGranter.NextAlwaysDeny = false;
            Commands.Start(scene);
        }

        public static void Wait(float seconds) { Player.Run(seconds); }

        public static GameObject Find(string path) { return Commands.Find(path); }

        public static bool Active(string path) { return Commands.Find(path).activeInHierarchy; }
    }
}
