/*
 * The few helpers the scene builders compose with: an object under a parent, a component with the
 * field values a designer would set in the inspector, a game value, an effect trigger's effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.GameScripts.GameLogic.Effect.EffectTrigger;
using Assets.Scripts.Utility.GameValue;
using UnityEngine;
using Effect = Assets.Scripts.GameScripts.GameLogic.Effect.Effect.Effect;

namespace Example
{
    static class Compose
    {
        /// <summary>
        /// Non-public fields are included because serialized fields set in the inspector are often
        /// private.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Go(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>The scene's main camera, looking at the origin.</summary>
        public static GameObject MainCamera(GameObject parent = null)
        {
            var camera = Go("Main Camera", parent);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // At z -10 the camera faces +z, so objects with a larger z, like the backdrop at 20,
            // lie further away.
            camera.transform.position = new Vector3(0, 0, -10);
            return camera;
        }

        public static T Add<T>(GameObject go, params (string Name, object Value)[] fields) where T : Component
        {
            // An existing T is reused, so adding the same component type twice sets fields on one
            // component instead of making a second.
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            foreach (var field in fields)
                Set(component, field.Name, field.Value);
            return component;
        }

        public static GameValue Value(GameObject go, float value = 0)
        {
            // Every call adds a new GameValue component, so one object can hold several separate
            // values; the gravity object holds four.
            var gameValue = go.AddComponent<GameValue>();
            gameValue.Value = gameValue.InitialValue = value;
            return gameValue;
        }

        /// <summary>Adds effects to the object's EffectTrigger, each with its order.</summary>
        public static void Effects(GameObject go, params (int Order, Effect Effect)[] effects)
        {
            var trigger = go.GetComponent<EffectTrigger>();
            // Effects are appended, not replaced, and the two lists stay parallel: the effect at
            // index i has its order at index i. The object must already have an EffectTrigger.
            trigger._effects = (trigger._effects ?? new List<Effect>()).Concat(effects.Select(e => e.Effect)).ToList();
            trigger._effectsOrder = (trigger._effectsOrder ?? new List<int>()).Concat(effects.Select(e => e.Order)).ToList();
        }

        public static void Set(object target, string name, object value)
        {
            // Base types are walked one by one with DeclaredOnly because GetField on a derived
            // type does not return private fields of a base class. The most derived declaration
            // wins, and a read-only property is passed over while the search goes on upward.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
                var property = type.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, value);
                    return;
                }
            }
            // An unknown name throws, so a misspelled field fails as soon as the object is built.
            throw new ArgumentException(target.GetType().Name + " has no field " + name);
        }
    }
}
