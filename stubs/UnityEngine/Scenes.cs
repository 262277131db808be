// Stand-in for the Unity engine: coroutine yield types, AsyncOperation, SceneManager, WWW and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public bool allowSceneActivation = true;

        internal void Complete() { isDone = true; }
    }

    /// <summary>
    /// Reads file:// addresses for real (also "file:///" + an absolute path, as Unity does); anything else
    /// fails, as this machine reaches no server.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always true because the constructor reads the file at once, whereas in Unity a WWW loads
        /// in the background and isDone stays false until it finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        public WWW(string url)
        {
            try
            {
                if (!url.StartsWith("file://")) throw new IOException("Cannot connect to destination host");
                bytes = File.ReadAllBytes("/" + Uri.UnescapeDataString(url.Substring("file://".Length)).TrimStart('/'));
            }
            catch (Exception e)
            {
                Debug.LogError("WWW " + url + ": " + e.Message);
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public void Dispose() { }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
    }

    public static class Resources
    {
        /// <summary>A registered prefab placeholder, a text asset from Resources/, else null.</summary>
        public static Object Load(string path)
        {
            GameObject prefab = Player.LoadPrefab(path);
            if (prefab != null) return prefab;
            return LoadText(path);
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Player.LoadPrefab(path);
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(Sprite)) return Sprite.Blank(path.Substring(path.LastIndexOf('/') + 1));
            // Any other Object type yields a new empty instance named after the last path segment
            // whether or not an asset exists there; Unity returns null when nothing is found at
            // the path.
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object art = (Object)Activator.CreateInstance(type, true);
                art.name = path.Substring(path.LastIndexOf('/') + 1);
                return art;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(Application.RepositoryRoot, "Resources");
            foreach (string ext in new[] { ".json", ".txt", ".bytes", ".JSON" })
            {
                string file = Path.Combine(dir, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Comes back already done and frees nothing, whereas Unity unloads unused assets over
            // later frames.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Player.RequestScene(sceneName, null); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            Player.RequestScene(NameOf(sceneBuildIndex), op);
            return op;
        }

        static string NameOf(int index)
        {
            string name;
            return Player.BuildList.TryGetValue(index, out name) ? name : "#" + index;
        }
    }
}
