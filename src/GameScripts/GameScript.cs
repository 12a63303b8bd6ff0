/*
 * Base of every game component. Awake runs FirstTimeInitialize once, each enable runs Initialize and
 * each disable Deinitialize. Public methods tagged [GameEvent] or [GameScriptEvent] are handlers: a
 * game event reaches every enabled GameScript in every loaded scene, a game script event the scripts
 * of one GameObject and its active descendants. Arguments go by position; a handler takes as many as
 * it has parameters and is skipped when their types cannot take them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Assets.Scripts.Attributes;
using Assets.Scripts.Constants;
using UnityEngine;

namespace Assets.Scripts.GameScripts
{
    public abstract class GameScript : MonoBehaviour
    {
        private static readonly List<GameScript> LiveScripts = new List<GameScript>();

        private static readonly Dictionary<Type, Handlers> HandlersByType = new Dictionary<Type, Handlers>();

        /// <summary>
        /// Raised by TriggerGameEvent before the handlers run.
        /// </summary>
        public static event Action<GameEvent, object[]> GameEventTriggered;

        public bool Initialized { get; private set; }

        public bool Destroyed { get; private set; }

        protected virtual void FirstTimeInitialize()
        {
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void Deinitialize()
        {
        }

        private void Awake()
        {
            FirstTimeInitialize();
        }

        private void OnEnable()
        {
            LiveScripts.Add(this);
            Initialize();
            Initialized = true;
        }

        private void OnDisable()
        {
            Initialized = false;
            LiveScripts.Remove(this);
            Deinitialize();
        }

        private void OnDestroy()
        {
            LiveScripts.Remove(this);
            Destroyed = true;
        }

        protected void TriggerGameEvent(GameEvent gameEvent, params object[] args)
        {
            if (GameEventTriggered != null)
            {
                GameEventTriggered(gameEvent, args);
            }

            foreach (var script in LiveScripts.ToArray())
            {
                if (LiveScripts.Contains(script))
                {
                    script.RunHandlers(HandlersOf(script.GetType()).GameEvents[gameEvent], args);
                }
            }
        }

        public void TriggerGameScriptEvent(GameScriptEvent gameScriptEvent, params object[] args)
        {
            DispatchGameScriptEvent(gameObject, gameScriptEvent, args);
        }

        /// <summary>
        /// Shared with the GameObject extension of the same name.
        /// </summary>
        internal static void DispatchGameScriptEvent(GameObject target, GameScriptEvent gameScriptEvent, object[] args)
        {
            foreach (var script in target.GetComponentsInChildren<GameScript>())
            {
                if (LiveScripts.Contains(script))
                {
                    script.RunHandlers(HandlersOf(script.GetType()).GameScriptEvents[gameScriptEvent], args);
                }
            }
        }

        protected void PlaySoundEffect(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
        }

        private void RunHandlers(IEnumerable<MethodInfo> handlers, object[] args)
        {
            foreach (var handler in handlers)
            {
                var count = handler.GetParameters().Length;
                if (count > args.Length)
                {
                    continue;
                }

                try
                {
                    handler.Invoke(this, args.Take(count).ToArray());
                }
                catch (ArgumentException)
                {
                    // The parameter types cannot take the arguments.
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private static Handlers HandlersOf(Type type)
        {
            Handlers handlers;
            if (!HandlersByType.TryGetValue(type, out handlers))
            {
                var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance);
                handlers = new Handlers
                {
                    GameEvents = methods
                        .SelectMany(m => m.GetCustomAttributes<GameEventAttribute>(true), (m, a) => new { a.Event, m })
                        .ToLookup(h => h.Event, h => h.m),
                    GameScriptEvents = methods
                        .SelectMany(m => m.GetCustomAttributes<GameScriptEventAttribute>(true), (m, a) => new { a.Event, m })
                        .ToLookup(h => h.Event, h => h.m),
                };
                HandlersByType.Add(type, handlers);
            }

            return handlers;
        }

        private class Handlers
        {
            public ILookup<GameEvent, MethodInfo> GameEvents;
            public ILookup<GameScriptEvent, MethodInfo> GameScriptEvents;
        }
    }
}
