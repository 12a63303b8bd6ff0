/* Stand-in for UnityEngine's Transform and RectTransform: a hierarchy with local position and scale (rotation is only held),
   world position and lossyScale through the parents, sibling order, Translate. */
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Vector3 localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        /// <summary>
        /// Stored on its own in this stub, so setting it leaves rotation at identity; in Unity,
        /// setting localEulerAngles turns the transform.
        /// </summary>
        public Vector3 localEulerAngles { get; set; }

        public Quaternion rotation => localRot;

        public Vector3 position
        {
            // Parent rotation is ignored in this stub: world position is the parent's position
            // plus the local position scaled by the parent's lossyScale. Unity also rotates it by
            // the parents' rotation.
            get { return parentTr == null ? localPos : parentTr.position + Vector3.Scale(parentTr.lossyScale, localPos); }
            set { localPos = parentTr == null ? value : Divide(value - parentTr.position, parentTr.lossyScale); }
        }

        public Vector3 lossyScale => parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl);

        public Transform parent => parentTr;

        public Transform root => parentTr == null ? this : parentTr.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            for (Transform t = newParent; t != null; t = t.parentTr)
            {
                if (t == this)
                {
                    return;
                }
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            bool before = go.activeInHierarchy;
            parentTr?.children.Remove(this);
            parentTr = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScl = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }
            World.ActiveChanged(go, before);
        }

        /// <summary>
        /// A root always gives 0 here, and SetSiblingIndex leaves a root where it is; in Unity,
        /// roots are ordered among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentTr == null ? 0 : parentTr.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentTr != null)
            {
                parentTr.children.Remove(this);
                parentTr.children.Insert(Mathf.Clamp(index, 0, parentTr.children.Count), this);
            }
        }

        public void Translate(Vector3 translation) => position += translation;

        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        /* Adding a RectTransform replaces the plain Transform, as in Unity. */
        internal RectTransform ReplaceWithRect()
        {
            var rect = new RectTransform { go = go, parentTr = parentTr, localPos = localPos, localScl = localScl, localRot = localRot };
            go.components[go.components.IndexOf(this)] = rect;
            go.tr = rect;
            if (parentTr != null)
            {
                parentTr.children[parentTr.children.IndexOf(this)] = rect;
            }
            foreach (Transform child in children)
            {
                child.parentTr = rect;
                rect.children.Add(child);
            }
            children.Clear();
            destroyed = true;
            return rect;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }
}
