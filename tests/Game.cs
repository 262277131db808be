using System;
using System.IO;
using System.Linq;
using System.Reflection;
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

        /// <summary>The internet check goes to a closed port of this machine, so no test reaches outside it (see Online).</summary>
        internal static readonly System.Net.WebProxy Offline = new System.Net.WebProxy("http://127.0.0.1:9");

        /// <summary>
        /// A start of the game; permission is the device's answer (-1 granted, 0 not yet, 1 denied for good);
        /// owned names the products that billing reports owned.
        /// </summary>
        public static void Start(string scene = null, bool keepData = false, int permission = -1, params string[] owned)
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Persistent);
            if (!keepData && Directory.Exists(Persistent)) Directory.Delete(Persistent, true);
            Directory.CreateDirectory(Persistent);
            TreasureData.Events.Clear();
            NoodlePermissionGranter.Status = permission;
            NoodlePermissionGranter.NextGrant = true;
            NoodlePermissionGranter.NextAlwaysDeny = false;
            Prime31.GoogleIAB.ResetOwned();
            foreach (string sku in owned) Prime31.GoogleIAB.MarkOwned(sku);
            System.Net.WebRequest.DefaultWebProxy = Offline;
            ResetStatics();
            Commands.Start(scene);
        }

        /// <summary>The game's static state, as a new start of the app has it.</summary>
        static void ResetStatics()
        {
            HUDManager.triggerCount = 0;
            HUDManager.isBiosOpen = false;
            HUDManager.isdressUpOpen = false;
            Utility.sharedInstance.isPopUpOpen = false;
            Utility.sharedInstance.isParentGateOpen = false;
            TutorialManager.sharedInstance.isAnyTutorialRunning = false;
            DailyActivityManager.isGardenOpen = false;
            typeof(StoryHandler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            foreach (FieldInfo f in typeof(SessionData).GetFields(BindingFlags.Public | BindingFlags.Static))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }

        /// <summary>What the game prints (Debug.Log) while the action runs.</summary>
        public static string Log(Action action)
        {
            TextWriter was = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(was); }
            return log.ToString();
        }

        /// <summary>A start through Launch's Play to the hub, with the first visit's welcome tutorial closed.</summary>
        public static void Hub(bool keepData = false, params string[] owned)
        {
            Start(keepData: keepData, owned: owned);
            Wait(3);
            Commands.Click("Canvas/Panel_Board/Image_Play");
            Wait(2);
            if (Exists("PopUpCanvas/Popup_Tutorial(Clone)")) Commands.Key("Escape");
        }

        public static bool Exists(string path)
        {
            try { return Commands.Find(path) != null; }
            catch (ArgumentException) { return false; }
        }

        public static void Wait(float seconds) { Player.Run(seconds); }

        public static GameObject Find(string path) { return Commands.Find(path); }

        public static bool Active(string path) { return Commands.Find(path).activeInHierarchy; }

        /// <summary>The text of the Text at PATH.</summary>
        public static string Text(string path) { return Commands.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

        public static bool HasRoot(string name) { return Player.Roots().Any(r => r.name == name); }
    }
}

namespace Tests
{
    /// <summary>
    /// Routes the game's internet check through a proxy on 127.0.0.1 that answers every request with
    /// a page of the kind the check looks for (Utility.CheckInternetConnectivity).
    /// </summary>
    public sealed class Online : IDisposable
    {
        readonly System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        readonly System.Net.IWebProxy was = System.Net.WebRequest.DefaultWebProxy;

        public Online()
        {
            listener.Start();
            System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
            System.Threading.Tasks.Task.Run(Serve);
        }

        void Serve()
        {
            const string page = "<html itemscope itemtype=\"http://schema.org/WebPage\"><body></body></html>";
            while (true)
            {
                System.Net.Sockets.TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (System.Net.Sockets.SocketException) { return; }
                using (client)
                using (System.Net.Sockets.NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + page.Length + "\r\nConnection: close\r\n\r\n" + page);
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }

        public void Dispose()
        {
            System.Net.WebRequest.DefaultWebProxy = was;
            listener.Stop();
        }
    }
}
