/* Stand-in for the Unity player loop: the driver the start and the tests use (EngineLoop), the live objects and scripts with
   their lifecycle (World), and the script messages found by reflection (Messages). */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class EngineLoop
    {
        private static readonly List<Touch> QueuedTouches = new List<Touch>();
        private static string _dataPath = Path.Combine(AppContext.BaseDirectory, "Data");

        public static string DataPath
        {
            get { return _dataPath; }
            set
            {
                _dataPath = value;
                PlayerPrefs.Forget();
            }
        }

        public static TextWriter Output { get; set; } = Console.Out;

        public static string ActiveSceneName => Scenes.active;

        public static void Print(string line) => Output.WriteLine(line);

        public static void Reset()
        {
            TextWriter output = Output;
            Output = TextWriter.Null;
            try
            {
                World.DestroyAll();
            }
            finally
            {
                Output = output;
            }
            World.Reset();
            Scheduler.Reset();
            Physics.Reset();
            Scenes.Reset();
            Assets.Reset();
            Camera.all.Clear();
            QueuedTouches.Clear();
            Input.current = new Touch[0];
            Time.now = Time.fixedNow = 0;
            Time.frameDelta = 0f;
            Time.inFixed = false;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            PlayerPrefs.Forget();
            Random.InitState(System.Random.Shared.Next());
        }

        /* Build index = registration order; the first is the boot scene. */
        public static void RegisterScene(string name, Action build) => Scenes.Register(name, build);

        /* Made once, on first load, with no messages; Instantiate copies it into the scene. */
        public static void RegisterResource(string path, Func<Object> make) => Assets.Register(path, make);

        public static void Boot() => Scenes.Load(Scenes.NameOf(0));

        /* A touch in Input.touches for the next frame only. */
        public static void QueueTouch(Touch touch) => QueuedTouches.Add(touch);

        public static void Focus(bool focused) => World.Broadcast(m => m.OnApplicationFocus, focused);

        public static void Quit() => World.Broadcast(m => m.OnApplicationQuit, null);

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        private static void Frame()
        {
            Time.frameCount++;
            Input.current = QueuedTouches.ToArray();
            QueuedTouches.Clear();
            // Each frame advances game time by exactly timeScale / 60 seconds, whatever real time
            // has passed, so at timeScale 1 sixty frames make one game second; Unity's
            // Time.deltaTime follows measured real time instead.
            Time.frameDelta = Time.timeScale / 60f;
            Time.now += Time.frameDelta;

            World.RunStarts();
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-9)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                World.Update(m => m.FixedUpdate);
                Physics.Step(Time.fixedDeltaTime);
                Scheduler.Resume(Wait.Fixed);
                Time.inFixed = false;
            }
            World.RunStarts();
            World.Update(m => m.Update);
            Scheduler.Resume(Wait.Frame);
            World.Update(m => m.LateUpdate);
            Scheduler.Resume(Wait.EndOfFrame);
            World.DestroyDue();
            Scenes.LoadPending();
            World.Sweep();
        }
    }

    internal sealed class Message
    {
        public MethodInfo method;
        public bool takesArgument;
    }

    /* The message methods of one script type: the most derived declaration of each name, public or not. */
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> Cache = new Dictionary<Type, Messages>();

        public Message Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationFocus, OnApplicationQuit,
            OnCollisionEnter2D, OnCollisionStay2D, OnCollisionExit2D, OnTriggerEnter2D, OnTriggerStay2D, OnTriggerExit2D;

        internal static Messages Of(Type type)
        {
            if (!Cache.TryGetValue(type, out Messages messages))
            {
                messages = new Messages();
                foreach (FieldInfo field in typeof(Messages).GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(messages, Find(type, field.Name));
                }
                Cache[type] = messages;
            }
            return messages;
        }

        private static Message Find(Type type, string name)
        {
            const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        return new Message { method = method, takesArgument = method.GetParameters().Length == 1 };
                    }
                }
            }
            return null;
        }

        internal static void Send(object target, Message message, object argument = null)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                object result = message.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
                    message.takesArgument ? new[] { argument } : null, null);
                if (result is IEnumerator routine && target is MonoBehaviour owner)
                {
                    owner.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                EngineLoop.Print("Exception in " + target.GetType().Name + "." + message.method.Name + ": " + e);
            }
        }

        internal static void Send(object target, Func<Messages, Message> pick, object argument = null)
        {
            Send(target, pick(Of(target.GetType())), argument);
        }
    }

    /* The scene's objects and scripts and their lifecycle. While held (a scene builder runs, or Instantiate builds a clone) new
       objects get no messages until release; objects made while a resource factory runs are assets and never get any. */
    internal static class World
    {
        private static List<GameObject> _objects = new List<GameObject>();
        private static List<MonoBehaviour> _scripts = new List<MonoBehaviour>();
        private static List<MonoBehaviour> _toStart = new List<MonoBehaviour>();
        private static List<GameObject> _held = new List<GameObject>();
        private static List<KeyValuePair<Object, double>> _doomed = new List<KeyValuePair<Object, double>>();
        private static int _holdDepth;
        internal static int assetDepth;

        internal static void Reset()
        {
            _objects = new List<GameObject>();
            _scripts = new List<MonoBehaviour>();
            _toStart = new List<MonoBehaviour>();
            _held = new List<GameObject>();
            _doomed = new List<KeyValuePair<Object, double>>();
            _holdDepth = 0;
            assetDepth = 0;
        }

        internal static void Created(GameObject go)
        {
            if (assetDepth > 0)
            {
                go.isAsset = true;
                return;
            }
            _objects.Add(go);
            if (_holdDepth > 0)
            {
                _held.Add(go);
            }
        }

        internal static void Added(Component component)
        {
            GameObject go = component.go;
            if (go.isAsset)
            {
                return;
            }
            Physics.Register(component);
            if (!(component is MonoBehaviour script))
            {
                return;
            }
            _scripts.Add(script);
            if (_holdDepth > 0)
            {
                _held.Add(go);
            }
            else if (go.activeInHierarchy)
            {
                Wake(script);
            }
        }

        internal static void Hold() => _holdDepth++;

        /* Runs Awake and OnEnable for what was made while held, parents first, in creation order. */
        internal static void Release()
        {
            if (--_holdDepth > 0)
            {
                return;
            }
            List<GameObject> held = _held;
            _held = new List<GameObject>();
            var set = new HashSet<GameObject>(held);
            foreach (GameObject go in held)
            {
                Transform parent = go.tr.parentTr;
                if (!go.destroyed && (parent == null || !set.Contains(parent.go)) && go.activeInHierarchy)
                {
                    Refresh(go);
                }
            }
        }

        private static void Wake(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                Messages.Send(script, m => m.Awake);
            }
            if (!script.destroyed && script.isEnabled && !script.enabledCalled && script.go.activeInHierarchy)
            {
                script.enabledCalled = true;
                Messages.Send(script, m => m.OnEnable);
                if (!script.started)
                {
                    _toStart.Add(script);
                }
            }
        }

        private static void Refresh(GameObject go)
        {
            if (go.destroyed || !go.activeFlag)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour script && !script.destroyed)
                {
                    Wake(script);
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                Refresh(child.go);
            }
        }

        /* Stops the script's routines and runs OnDisable if it was enabled. */
        private static void Disable(MonoBehaviour script, bool stopRoutines)
        {
            if (stopRoutines)
            {
                Scheduler.StopAll(script);
            }
            if (script.enabledCalled)
            {
                script.enabledCalled = false;
                Messages.Send(script, m => m.OnDisable);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour script)
                {
                    Disable(script, true);
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
            {
                if (child.go.activeFlag)
                {
                    Deactivate(child.go);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (go.isAsset || go.destroyed || before == go.activeInHierarchy)
            {
                return;
            }
            if (before)
            {
                Deactivate(go);
            }
            else if (_holdDepth > 0)
            {
                _held.Add(go);
            }
            else
            {
                Refresh(go);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour script) || script.go.isAsset || script.destroyed)
            {
                return;
            }
            if (!script.isEnabled)
            {
                Disable(script, false);
            }
            else if (script.go.activeInHierarchy)
            {
                if (_holdDepth > 0)
                {
                    _held.Add(script.go);
                }
                else
                {
                    Wake(script);
                }
            }
        }

        internal static void RunStarts()
        {
            List<MonoBehaviour> toStart = _toStart;
            _toStart = new List<MonoBehaviour>();
            foreach (MonoBehaviour script in toStart)
            {
                if (!script.started && !script.destroyed && script.enabledCalled)
                {
                    script.started = true;
                    Messages.Send(script, m => m.Start);
                }
            }
        }

        internal static void Update(Func<Messages, Message> pick)
        {
            int count = _scripts.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour script = _scripts[i];
                if (script.started && script.enabledCalled && !script.destroyed)
                {
                    Messages.Send(script, pick);
                }
            }
        }

        internal static void Broadcast(Func<Messages, Message> pick, object argument)
        {
            foreach (MonoBehaviour script in _scripts.ToArray())
            {
                if (script.awoken && !script.destroyed && script.go.activeInHierarchy)
                {
                    Messages.Send(script, pick, argument);
                }
            }
        }

        /* Contact messages go to every awoken script of the object, enabled or not, as in Unity. */
        internal static void SendToObject(GameObject go, Func<Messages, Message> pick, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour script && script.awoken && !script.destroyed && go.activeInHierarchy)
                {
                    Messages.Send(script, pick, argument);
                }
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                GameObject go = _objects[i];
                if (!go.destroyed && go.activeInHierarchy)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject go in LiveObjects())
            {
                for (int i = 0; i < go.components.Count; i++)
                {
                    yield return go.components[i];
                }
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                _doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
            }
        }

        internal static void DestroyDue()
        {
            List<KeyValuePair<Object, double>> doomed = _doomed;
            _doomed = new List<KeyValuePair<Object, double>>();
            foreach (KeyValuePair<Object, double> entry in doomed)
            {
                if (entry.Value <= Time.now + 1e-9)
                {
                    DestroyNow(entry.Key);
                }
                else
                {
                    _doomed.Add(entry);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                EngineLoop.Print("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour script)
                {
                    Disable(script, true);
                    if (script.awoken)
                    {
                        Messages.Send(script, m => m.OnDestroy);
                    }
                }
                component.go.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject root)
        {
            if (root.dying)
            {
                return;
            }
            var all = new List<GameObject>();
            Gather(root, all);
            foreach (GameObject go in all)
            {
                go.dying = true;
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour script)
                    {
                        Disable(script, true);
                    }
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour script && script.awoken)
                    {
                        Scheduler.StopAll(script);
                        Messages.Send(script, m => m.OnDestroy);
                    }
                }
            }
            root.tr.parentTr?.children.Remove(root.tr);
            root.tr.parentTr = null;
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
        }

        private static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.tr.children)
            {
                Gather(child.go, all);
            }
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.destroyed && go.tr.parentTr == null && !go.dontDestroy)
                {
                    DestroyTree(go);
                }
            }
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.destroyed && go.tr.parentTr == null)
                {
                    DestroyTree(go);
                }
            }
        }

        internal static void Sweep()
        {
            _objects.RemoveAll(go => go.destroyed);
            _scripts.RemoveAll(s => s.destroyed);
            Scheduler.Sweep();
            Physics.Sweep();
        }
    }
}
