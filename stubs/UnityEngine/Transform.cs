// Stand-in for the Unity engine: Transform, written from the game's calls and Unity's public documentation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Vector3 localPositionField;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localScaleField = Vector3.one;
        private Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        /// <summary>
        /// Internal in this stub, whereas Unity's Transform.localRotation is public; lossyScale and
        /// TransformPoint below are internal here too, though public in Unity.
        /// </summary>
        internal Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

        internal Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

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

        /// <summary>
        /// eulerAngles, right and up only have getters in this stub, while Unity's Transform lets
        /// all three be set as well.
        /// </summary>
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public Transform root { get { return parentField == null ? this : parentField.root; } }
        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, whereas Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int p_Index) { return children[p_Index]; }

        internal Vector3 TransformPoint(Vector3 p_Local)
        {
            return position + rotation * Vector3.Scale(lossyScale, p_Local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p_World)
        {
            Vector3 scale = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p_World - position);
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        private static float Divide(float p_Value, float p_By) { return p_By == 0f ? 0f : p_Value / p_By; }

        public void SetParent(Transform p_Parent) { SetParent(p_Parent, true); }

        public void SetParent(Transform p_Parent, bool p_WorldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            string rootScene = root.gameObject.scene;

            parentField?.children.Remove(this);
            parentField = p_Parent;
            parentField?.children.Add(this);
            if (parentField == null)
                gameObject.scene = rootScene;

            if (p_WorldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parentField == null ? Vector3.one : parentField.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            if (wasActive != gameObject.activeInHierarchy)
                Engine.ActiveChanged(gameObject, !wasActive);
        }

        public void Rotate(Vector3 p_Eulers)
        {
            localRotationField = localRotationField * Quaternion.Euler(p_Eulers);
        }

        public void LookAt(Transform p_Target, Vector3 p_WorldUp)
        {
            Vector3 direction = p_Target.position - position;
            if (direction.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(direction, p_WorldUp);
        }
    }
}
