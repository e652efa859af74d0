// Stand-in for Unity's Transform and RectTransform: a hierarchy of children in drawing order,
// world position = parent's world position + local position (no rotation or scale applied).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
            set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        private List<Transform> siblings
        {
            get { return this.parent == null ? Host.roots : this.parent.children; }
        }

        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = this.position;
            this.siblings.Remove(this);
            this.parent = parent;
            this.siblings.Add(this);
            if (worldPositionStays)
            {
                this.position = world;
            }
        }

        public Transform Find(string name)
        {
            // Only a direct child whose name matches exactly is found; Unity's Find also accepts a
            // slash-separated path to deeper children.
            return this.children.Find(child => child.name == name);
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        public void SetAsLastSibling()
        {
            this.siblings.Remove(this);
            this.siblings.Add(this);
        }

        /// <summary>
        /// Turns the forward (z) axis toward the point.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - this.position;
            double side = Math.Sqrt(d.x * d.x + d.y * d.y);
            double half = Math.Atan2(side, d.z) / 2;
            this.rotation = side == 0 ? Quaternion.identity : new Quaternion((float)(-d.y / side * Math.Sin(half)), (float)(d.x / side * Math.Sin(half)), 0f, (float)Math.Cos(half));
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            var from = (Transform)source;
            this.localPosition = from.localPosition;
            this.localScale = from.localScale;
            this.rotation = from.rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // Anchors and pivot are not modelled: the anchored position is simply the local
            // position, an offset from the parent's centre, whereas Unity measures it from the
            // anchor point.
            get { return this.localPosition; }
            set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); }
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            this.sizeDelta = ((RectTransform)source).sizeDelta;
        }
    }
}
