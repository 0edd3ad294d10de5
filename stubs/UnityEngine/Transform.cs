// Stand-in for the Unity engine (not Unity's code): the Transform. Local pose is kept; world values
// come from the parent chain, and setting the parent keeps the world pose, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        bool IsRoot { get { return ReferenceEquals(parentTransform, null); } }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>
        /// Unity's lossyScale is public and also takes in the rotations up the chain. This one is
        /// internal and only multiplies local scales axis by axis, so under rotated parents with
        /// non-uniform scales the world values can differ from Unity's.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return IsRoot ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get
            {
                if (IsRoot) return localPos;
                return parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos) + parentTransform.position;
            }
            set
            {
                if (IsRoot)
                {
                    localPos = value;
                    return;
                }
                Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPos = Divide(p, parentTransform.lossyScale);
            }
        }

        public Quaternion rotation
        {
            get { return IsRoot ? localRot : parentTransform.rotation * localRot; }
            set { localRot = IsRoot ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0 ? a.x / b.x : 0, b.y != 0 ? a.y / b.y : 0, b.z != 0 ? a.z / b.z : 0);
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                if (!IsRoot) parentTransform.children.Remove(this);
                parentTransform = ReferenceEquals(value, null) ? null : value;
                if (!IsRoot) parentTransform.children.Add(this);
                position = pos;
                rotation = rot;
                localScl = IsRoot ? scale : Divide(scale, parentTransform.lossyScale);
                Player.Wake(gameObject);
            }
        }

        /// <summary>
        /// Sets the parent and the local pose as they are, for copies made by Instantiate.
        /// </summary>
        internal void CopyPose(Transform source, Transform newParent)
        {
            parentTransform = newParent;
            if (!IsRoot) parentTransform.children.Add(this);
            localPos = source.localPos;
            localRot = source.localRot;
            localScl = source.localScl;
        }

        internal void Detach()
        {
            if (!IsRoot) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        public Transform root { get { return IsRoot ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform FindChild(string name)
        {
            foreach (Transform child in children)
            {
                if (child.name == name) return child;
            }
            return null;
        }

        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(target.position - position, worldUp);
        }

        internal Transform() { }
    }
}
