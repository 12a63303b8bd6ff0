/* Stand-in for UnityEngine's SceneManager, Resources and TextAsset: scenes are builders the start registers by name (build
   index = registration order), loaded at the end of the frame; resources are objects the start registers by path, text files
   under Resources/ next to the program, or blank sound clips. */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path) => Assets.Load(path);

        public static ResourceRequest LoadAsync(string path)
        {
            // The asset is made or read at the call, and only the completion waits until the next
            // frame, whereas Unity loads in the background over as many frames as it needs.
            return new ResourceRequest { loaded = Assets.Load(path), doneFrame = Time.frameCount + 1 };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Scenes.Queue(Scenes.NameOf(sceneBuildIndex), null);

        public static void LoadScene(string sceneName) => Scenes.Queue(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Scenes.Queue(sceneName, operation);
            return operation;
        }
    }
}

namespace UnityEngine.StandIn
{
    internal static class Assets
    {
        private static Dictionary<string, Func<Object>> _factories = new Dictionary<string, Func<Object>>();
        private static Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            _factories = new Dictionary<string, Func<Object>>();
            _loaded = new Dictionary<string, Object>();
        }

        internal static void Register(string path, Func<Object> make)
        {
            _factories[path] = make;
            _loaded.Remove(path);
        }

        internal static Object Load(string path)
        {
            if (_loaded.TryGetValue(path, out Object cached) && cached != null)
            {
                return cached;
            }
            Object made = Make(path);
            if (made != null)
            {
                _loaded[path] = made;
            }
            return made;
        }

        private static Object Make(string path)
        {
            if (_factories.TryGetValue(path, out Func<Object> make))
            {
                World.assetDepth++;
                try
                {
                    return make();
                }
                finally
                {
                    World.assetDepth--;
                }
            }
            foreach (string extension in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            if (path.StartsWith("Sounds/", StringComparison.Ordinal))
            {
                return new AudioClip { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    internal static class Scenes
    {
        private static readonly List<KeyValuePair<string, Action>> Builders = new List<KeyValuePair<string, Action>>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> Pending = new List<KeyValuePair<string, AsyncOperation>>();
        internal static string active = "";

        internal static void Reset()
        {
            Builders.Clear();
            Pending.Clear();
            active = "";
        }

        internal static void Register(string name, Action build) => Builders.Add(new KeyValuePair<string, Action>(name, build));

        internal static string NameOf(int index) => index >= 0 && index < Builders.Count ? Builders[index].Key : "#" + index;

        internal static void Queue(string name, AsyncOperation operation) => Pending.Add(new KeyValuePair<string, AsyncOperation>(name, operation));

        /* At the end of a frame: loads what was asked for until then (a load asked for while loading waits a frame). */
        internal static void LoadPending()
        {
            List<KeyValuePair<string, AsyncOperation>> asked = new List<KeyValuePair<string, AsyncOperation>>(Pending);
            Pending.Clear();
            foreach (KeyValuePair<string, AsyncOperation> next in asked)
            {
                Load(next.Key);
                if (next.Value != null)
                {
                    next.Value.doneFrame = Time.frameCount + 1;
                }
            }
        }

        internal static void Load(string name)
        {
            // The current scene is unloaded before the name is checked, so an unknown name or an
            // out-of-range index (which gives "#" plus the index) leaves an empty world; Unity
            // logs an error and keeps the current scene.
            World.UnloadScene();
            active = name;
            Action build = Builders.Find(b => b.Key == name).Value;
            if (build == null)
            {
                EngineLoop.Print("Scene missing: " + name);
                return;
            }
            EngineLoop.Print("Scene loaded: " + name);
            World.Hold();
            try
            {
                build();
            }
            catch (Exception e)
            {
                EngineLoop.Print("Exception while building scene " + name + ": " + e);
            }
            finally
            {
                World.Release();
            }
        }
    }
}
