// Stand-in for the Unity engine: UnityEngine.Object, written from the game's calls and Unity's public documentation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object p_A, Object p_B)
        {
            bool aNull = (object)p_A == null || p_A.destroyed;
            bool bNull = (object)p_B == null || p_B.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(p_A, p_B);
        }

        public static bool operator !=(Object p_A, Object p_B) { return !(p_A == p_B); }

        public static implicit operator bool(Object p_Object) { return p_Object != null; }

        public override bool Equals(object p_Other) { return p_Other is Object o ? this == o : p_Other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives the short type name, while Unity's own ToString prints the type with its
        /// namespace, such as UnityEngine.Camera.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object p_Object, float p_Time = 0f)
        {
            if ((object)p_Object != null)
                Engine.ScheduleDestroy(p_Object, p_Time);
        }

        public static void DontDestroyOnLoad(Object p_Target)
        {
            GameObject go = p_Target as GameObject ?? (p_Target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
                return;
            }
            go.scene = Engine.DontDestroyOnLoadScene;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.FindAll<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindAll<T>().ToArray();
        }

        public static T Instantiate<T>(T p_Original) where T : Object
        {
            return (T)Engine.Clone(p_Original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T p_Original, Transform p_Parent) where T : Object
        {
            return (T)Engine.Clone(p_Original, p_Parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T p_Original, Vector3 p_Position, Quaternion p_Rotation) where T : Object
        {
            return (T)Engine.Clone(p_Original, null, true, p_Position, p_Rotation);
        }
    }

    /// <summary>A data object that lives outside the scenes, as an asset does.</summary>
    public class ScriptableObject : Object
    {
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public bool CompareTag(string p_Tag) { return owner.CompareTag(p_Tag); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool p_IncludeInactive = false) { return owner.GetComponentsInChildren<T>(p_IncludeInactive); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }

        /// <summary>
        /// This is internal here, while Unity's isActiveAndEnabled is public, so game code can't
        /// read it from this stub.
        /// </summary>
        internal bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator p_Routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, p_Routine);
        }

        public void StopCoroutine(Coroutine p_Routine)
        {
            if (p_Routine != null)
                p_Routine.stopped = true;
        }

        public void Invoke(string p_MethodName, float p_Time)
        {
            Engine.Invoke(this, p_MethodName, p_Time);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
    /// <summary>
    /// These constructors discard their arguments, unlike Unity, whose TooltipAttribute,
    /// HeaderAttribute and RangeAttribute keep them in the public fields tooltip, header, min and
    /// max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string p_Tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string p_Header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float p_Min, float p_Max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type p_Type) { } }
}
