// Stand-in for Unity's GameObject, not Unity's own code: a named object with a Transform and
// components, active or not, found by name, path or tag among the active objects of the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>The Transform first, then the other components in the order they were added.</summary>
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>A root held outside the scene: an asset of Resources, or a copy being built.</summary>
        internal bool isAsset;
        /// <summary>Active as the engine last saw it: Awake and OnEnable sent, OnDisable not since.</summary>
        internal bool engineActive;
        string m_Tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform), false) { }

        internal GameObject(string name, Type transformType, bool outsideScene)
        {
            this.name = name;
            isAsset = outsideScene;
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            EngineLoop.objects.Add(this);
            engineActive = activeInHierarchy;
        }

        public Transform transform { get { return m_Transform; } }

        /// <summary>The object itself.</summary>
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        /// <summary>Active itself with every parent active, in the scene.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || destroyed) return false;
                Transform parent = m_Transform.m_Parent;
                return parent != null ? parent.gameObject.activeInHierarchy : !isAsset;
            }
        }

        /// <summary>Awake (first time) and OnEnable, or OnDisable, go to what changes with it.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || destroyed) return;
            m_ActiveSelf = value;
            EngineLoop.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Adds a component: a script on an active object gets Awake and OnEnable at once. Adding a
        /// kind of Transform (such as RectTransform) replaces the plain Transform, keeping its pose,
        /// parent and children; the old Transform then counts as destroyed.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return ReplaceTransform(componentType);
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && engineActive) EngineLoop.EnableBehaviour(behaviour);
            return component;
        }

        Transform ReplaceTransform(Type transformType)
        {
            Transform old = m_Transform;
            if (transformType.IsAssignableFrom(old.GetType())) return null;
            Transform replacement = (Transform)Activator.CreateInstance(transformType, true);
            replacement.m_GameObject = this;
            replacement.m_LocalPosition = old.m_LocalPosition;
            replacement.m_LocalRotation = old.m_LocalRotation;
            replacement.m_LocalScale = old.m_LocalScale;
            replacement.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = replacement;
            foreach (Transform child in old.children)
            {
                child.m_Parent = replacement;
                replacement.children.Add(child);
            }
            old.children.Clear();
            old.destroyed = true;
            components[0] = replacement;
            m_Transform = replacement;
            return replacement;
        }

        /// <summary>The first component that is a T, or null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T && !component.destroyed) return (T)(object)component;
            }
            return default(T);
        }

        /// <summary>The first T on this object or a parent, active objects only.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Every T on this object and below it, parents first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject g in EngineLoop.Subtree(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component component in g.components)
                {
                    if (component is T && !component.destroyed) found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        /// <summary>Calls the method of that name on every script of this active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed) EngineLoop.Send(behaviour, methodName, value);
            }
        }

        /// <summary>
        /// The active object of that name, or at that path: "A/B/C" is a C under a B under an A, A
        /// anywhere unless the path starts with '/', which anchors A at a root. With a path only A
        /// must be active, as in Unity: an inactive C under an active A is found when no active one is.
        /// </summary>
        public static GameObject Find(string name)
        {
            List<string> parts = new List<string>(name.Split('/'));
            parts.RemoveAll(part => part.Length == 0);
            if (parts.Count == 0) return null;
            GameObject inactive = null;
            foreach (GameObject g in EngineLoop.objects)
            {
                if (g.name != parts[parts.Count - 1]) continue;
                Transform t = g.m_Transform;
                int i = parts.Count - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.gameObject.name != parts[i]) break;
                }
                if (i >= 0 || name.StartsWith("/") && t.m_Parent != null) continue;
                if (g.activeInHierarchy) return g;
                if (inactive == null && parts.Count > 1 && t.gameObject.activeInHierarchy) inactive = g;
            }
            return inactive;
        }

        /// <summary>The first active object with that tag, or null.</summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in EngineLoop.objects)
            {
                if (g.m_Tag == tag && g.activeInHierarchy) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }
}
