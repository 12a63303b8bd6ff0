/*
 * The few helpers the scene builders compose with: an object under a parent, a component with the
 * field values a designer would set in the inspector.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
    static class Compose
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Go(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(GameObject go, params (string Name, object Value)[] fields) where T : Component
        {
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            foreach (var field in fields)
                Set(component, field.Name, field.Value);
            return component;
        }

        public static void Set(object target, string name, object value)
        {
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
            throw new ArgumentException(target.GetType().Name + " has no field " + name);
        }
    }
}
