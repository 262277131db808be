// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world space).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;

        internal Transform() { }

        internal virtual void CopyTo(Transform other)
        {
            other.localPositionField = localPositionField;
            other.localRotationField = localRotationField;
            other.localScaleField = localScaleField;
            other.parentField = parentField;
            other.children.AddRange(children);
            if (parentField != null) parentField.children[parentField.children.IndexOf(this)] = other;
            foreach (Transform c in children) c.parentField = other;
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null) t = t.parentField;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
        public Vector3 localEulerAngles { get { return localRotationField.eulerAngles; } set { localRotationField = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            // Multiplies local scales axis by axis and ignores rotation, so a rotated parent with
            // uneven scale gives a different result from Unity, which derives lossyScale from the
            // whole world matrix.
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 world = localRotationField * Vector3.Scale(localScaleField, p) + localPositionField;
            return parentField == null ? world : parentField.TransformPoint(world);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentField == null ? p : parentField.InverseTransformPoint(p);
            local = Quaternion.Inverse(localRotationField) * (local - localPositionField);
            return new Vector3(Div(local.x, localScaleField.x), Div(local.y, localScaleField.y), Div(local.z, localScaleField.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>Rotates by the Euler angles about the object's own axes.</summary>
        public void Rotate(Vector3 eulers) { localRotationField = localRotationField * Quaternion.Euler(eulers); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == this) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObjectField.activeInHierarchy;
            if (parentField != null) parentField.children.Remove(this);
            else Player.RemoveRoot(gameObjectField);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObjectField.isAsset) Player.AddRoot(gameObjectField);
            if (newParent != null && !newParent.gameObjectField.isAsset) gameObjectField.isAsset = false;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool nowActive = gameObjectField.activeInHierarchy;
            if (!wasActive && nowActive) Player.Activate(gameObjectField);
            else if (wasActive && !nowActive) Player.Deactivate(gameObjectField);
        }

        public Transform GetChild(int index) { return children[index]; }

        public int GetSiblingIndex()
        {
            return parentField == null ? Player.RootIndex(gameObjectField) : parentField.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root keeps its place here, while Unity reorders root objects within their scene.
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(Mathf.Clamp(index, 0, parentField.children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.gameObjectField.name == part && !c.IsDead) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        [Obsolete("FindChild has been deprecated. Use Transform.Find instead")]
        public Transform FindChild(string n) { return Find(n); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal IEnumerable<Transform> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !gameObjectField.activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.SelfAndDescendants(includeInactive))
                    yield return d;
        }

        /// <summary>The first such component on this object or an active descendant, as Unity looks.</summary>
        internal T FindInChildren<T>()
        {
            foreach (Transform t in SelfAndDescendants(false))
            {
                T found = t.gameObjectField.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    /// <summary>
    /// anchoredPosition is the local position's x and y (the pivot placed on the parent's anchor point).
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyTo(Transform other)
        {
            base.CopyTo(other);
            if (other is RectTransform r) { r.sizeDelta = sizeDelta; r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPositionField.x, localPositionField.y); }
            set { localPositionField = new Vector3(value.x, value.y, localPositionField.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Rect rect
        {
            // The size comes from sizeDelta alone and the anchors are ignored, whereas in Unity
            // stretched anchors add the parent's size times the anchor spread. Example: sizeDelta
            // 100 by 40 with pivot 0.5, 0.5 gives x -50, y -20, 100 wide and 40 high.
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
