/*
 * Extension methods the game calls on engine types: game script events sent to a GameObject,
 * despawning through the object's pool, a scale tween, enum parsing by name and greying out an
 * image.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Utility
{
    public static class Extensions
    {
        private static readonly Dictionary<GameObject, PrefabFactory> PrefabFactories = new Dictionary<GameObject, PrefabFactory>();

        /// <summary>
        /// Reaches the GameScripts of the object and its active descendants.
        /// </summary>
        public static void TriggerGameScriptEvent(this GameObject gameObject, GameScriptEvent gameScriptEvent, params object[] args)
        {
            GameScript.DispatchGameScriptEvent(gameObject, gameScriptEvent, args);
        }

        /// <summary>
        /// Hands a pooled object back to its PrefabFactory, or destroys any other one.
        /// </summary>
        public static void DespawnGameObject(this GameObject gameObject, float delay = 0f)
        {
            PrefabFactory factory;
            if (PrefabFactories.TryGetValue(gameObject, out factory) && factory != null)
            {
                factory.DespawnPrefab(gameObject, delay);
            }
            else
            {
                Object.Destroy(gameObject, delay);
            }
        }

        public static void CachePrefabFactory(this GameObject gameObject, PrefabFactory factory)
        {
            PrefabFactories[gameObject] = factory;
        }

        public static void UncacheGameObject(this GameObject gameObject)
        {
            PrefabFactories.Remove(gameObject);
        }

        public static void ScaleTo(this GameObject gameObject, Vector3 scale, float time)
        {
            iTweenExtensions.ScaleTo(gameObject, scale, time, 0f, EaseType.linear);
        }

        public static T StringToEnum<T>(this string name)
        {
            return (T)Enum.Parse(typeof(T), name);
        }

        public static void GreyOutImageColor(this Image image)
        {
            image.color = new Color(0.5f, 0.5f, 0.5f);
        }

        public static void UngreyImageColor(this Image image)
        {
            image.color = new Color(1f, 1f, 1f);
        }
    }
}
