// Stand-in for UnityEngine.Transform and RectTransform: parents, children, positions (rotation and
// scale do not move children here). Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                foreach (GameObject go in EngineHost.Tree(gameObject)) go.scene = newParent.gameObject.scene;
            }
            position = world;
        }

        /// <summary>Scene layouts are not written: asking past the last child adds empty children.</summary>
        public Transform GetChild(int index)
        {
            // Unity throws for an index past the last child; here, new empty children named
            // "GameObject" are added until the index exists.
            while (children.Count <= index)
            {
                GameObject child = new GameObject("GameObject");
                child.transform.SetParent(this);
                child.transform.localPosition = Vector3.zero;
            }
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (!child.destroyed && child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(System.Math.Min(index, parentTransform.children.Count), this);
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + p;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMax;
    }
}
