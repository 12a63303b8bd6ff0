/* Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy with its components. A game script keeps its serialized
   fields (public or [SerializeField]), an engine component all its fields; references into the copied hierarchy point into the
   copy, lists and [Serializable] classes are copied, other objects shared. The copy's root is named "X(Clone)". */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly Engine = typeof(Object).Assembly;
        private static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                Object copy = original.CloneBare();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            World.Hold();
            try
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                clone.tr.localPos = position ?? source.tr.position;
                clone.tr.localRot = rotation ?? source.tr.rotation;
                foreach (KeyValuePair<Object, Object> entry in map)
                {
                    if (entry.Key is Component && !(entry.Key is Transform))
                    {
                        CopyFields(entry.Key, entry.Value, map);
                    }
                }
            }
            finally
            {
                World.Release();
            }
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeFlag = source.activeFlag };
            if (source.tr is RectTransform rect)
            {
                go.tr.ReplaceWithRect().sizeDelta = rect.sizeDelta;
            }
            map[source] = go;
            map[source.tr] = go.tr;
            go.tr.localPos = source.tr.localPos;
            go.tr.localScl = source.tr.localScl;
            go.tr.localRot = source.tr.localRot;
            go.tr.localEulerAngles = source.tr.localEulerAngles;
            if (parent != null)
            {
                go.tr.parentTr = parent;
                parent.children.Add(go.tr);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    World.Added(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.tr.children)
            {
                CloneTree(child.go, go.tr, map);
            }
            return go;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool all = t.Assembly == Engine;
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (all || Serialized(field))
                    {
                        object value = Copy(field.GetValue(from), map, all, 0);
                        if (value != Skip)
                        {
                            field.SetValue(to, value);
                        }
                    }
                }
            }
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).isEnabled = behaviour.isEnabled;
            }
        }

        private static bool Serialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        private static object Copy(object value, Dictionary<Object, Object> map, bool all, int depth)
        {
            // A null field stays null in the copy here. Unity's serializer gives a null field of a
            // [Serializable] class type a new instance in the copy.
            if (value == null)
            {
                return null;
            }
            if (value is Object unityObject)
            {
                return map.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;
            }
            Type type = value.GetType();
            // Any struct is copied whole here, with all of its fields. Unity's serializer copies
            // only [Serializable] structs and only their serialized fields, and leaves other
            // struct fields at their defaults.
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (value is Delegate || depth > 8)
            {
                return all ? value : Skip;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element = Copy(array.GetValue(i), map, all, depth + 1);
                    copy.SetValue(element == Skip ? null : element, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element = Copy(item, map, all, depth + 1);
                    copy.Add(element == Skip ? null : element);
                }
                return copy;
            }
            if (all && value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[Copy(entry.Key, map, true, depth + 1)] = Copy(entry.Value, map, true, depth + 1);
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = New(type);
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(Declared))
                    {
                        if (all || Serialized(field))
                        {
                            object fieldValue = Copy(field.GetValue(value), map, all, depth + 1);
                            if (fieldValue != Skip)
                            {
                                field.SetValue(copy, fieldValue);
                            }
                        }
                    }
                }
                return copy;
            }
            return all ? value : Skip;
        }

        private static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
