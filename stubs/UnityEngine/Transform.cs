// Stand-in for the Unity engine (not Unity's code): Transform and RectTransform without rotation composition.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 local;
        Vector3 scale = Vector3.one;
        Vector3 euler;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        // Rotation is kept as plain Euler angles and not composed with the parent's, so world equals local.
        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = value; }
        }

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = value; }
        }

        internal Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        // World position = parent's world position + parent's world scale x local position.
        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                    return local;
                return parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local);
            }
            set
            {
                if (parentTransform == null)
                    local = value;
                else
                    local = Vector3.Unscale(value - parentTransform.position, parentTransform.lossyScale);
            }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                scale = parent == null ? worldScale : Vector3.Unscale(worldScale, parent.lossyScale);
            }
        }

        public void SetAsFirstSibling()
        {
            if (parentTransform == null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }

        // Walks a "a/b/c" path of child names; null when a step is missing.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// Read and written as the local position, ignoring anchors, pivot and parent size. In
        /// Unity it is the pivot's offset from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
