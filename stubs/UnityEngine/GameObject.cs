// Stand-in for the Unity engine: GameObject, written from the game's calls and Unity's public documentation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Any string is accepted as a tag in this stub, so CompareTag and FindGameObjectsWithTag give
    /// no match for an unknown tag. Unity throws when a tag that is not defined is assigned or
    /// searched for.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        private bool activeSelfField = true;
        private string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string p_Name)
        {
            name = p_Name;
            scene = Engine.activeScene;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        /// <summary>
        /// Any int is stored as the layer in this stub, while Unity accepts only 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public string tag { get { return tagField; } set { tagField = value; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfField)
                    return false;
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public GameObject gameObject { get { return this; } }

        /// <summary>False for a prefab or a destroyed object: true while it is part of a loaded scene.</summary>
        internal bool InWorld { get { return !destroyed && transform.root.gameObject.scene != null; } }

        public void SetActive(bool p_Value)
        {
            if (activeSelfField == p_Value)
                return;
            bool wasActive = activeInHierarchy;
            activeSelfField = p_Value;
            if (wasActive != activeInHierarchy)
                Engine.ActiveChanged(this, !wasActive);
        }

        public bool CompareTag(string p_Tag) { return tagField == p_Tag; }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool p_IncludeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, p_IncludeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> p_Found, bool p_IncludeInactive)
        {
            if (!p_IncludeInactive && !activeInHierarchy)
                return;
            p_Found.AddRange(components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.CollectInChildren(p_Found, p_IncludeInactive);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            Engine.ComponentAdded(component);
            return component;
        }

        internal void Attach(Component p_Component)
        {
            p_Component.owner = this;
            components.Add(p_Component);
        }

        public static GameObject[] FindGameObjectsWithTag(string p_Tag)
        {
            return Engine.objects.Where(go => go.InWorld && go.activeInHierarchy && go.CompareTag(p_Tag)).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string p_Tag)
        {
            return FindGameObjectsWithTag(p_Tag).FirstOrDefault();
        }
    }
}
