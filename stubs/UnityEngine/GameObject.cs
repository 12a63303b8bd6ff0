/* Stand-in for UnityEngine's GameObject: name, tag, layer, active flags, components found by assignability,
   AddComponent with RequireComponent, Find. */
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool isAsset;
        internal bool dontDestroy;
        internal bool dying;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            World.Created(this);
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag is
        /// set that the project does not define.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public GameObject gameObject => this;

        public Transform transform => tr;

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTr)
                {
                    if (!t.go.activeFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag != value)
            {
                bool before = activeInHierarchy;
                activeFlag = value;
                World.ActiveChanged(this, before);
            }
        }

        internal void Attach(Component component)
        {
            component.go = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return tr;
            }
            if (type == typeof(RectTransform))
            {
                return tr as RectTransform ?? tr.ReplaceWithRect();
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!require.m_Type0.IsAbstract && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            World.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(this, includeInactive, found);
            }
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.tr.children)
            {
                if (includeInactive || child.go.activeFlag)
                {
                    Collect(child.go, includeInactive, found);
                }
            }
        }

        /// <summary>
        /// Inactive parents are searched here too, while Unity's parameterless GetComponentInParent
        /// returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentTr)
            {
                T found = t.go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Only an exact name match is found in this stub, unlike Unity, where a name containing
        /// "/" is followed as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.LiveObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
