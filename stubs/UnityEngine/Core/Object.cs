// Stand-in for Unity's Object (the base of everything the engine keeps), not Unity's own code: a
// destroyed object equals null, Destroy waits for the end of the frame, and Instantiate makes the
// deep copy described in shared/ENGINE.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        /// <summary>A component's name is its GameObject's.</summary>
        public string name
        {
            get
            {
                Component component = this as Component;
                return component != null && component.m_GameObject != null ? component.m_GameObject.m_Name : m_Name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && component.m_GameObject != null) component.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        /// <summary>A destroyed object is equal to null, as in Unity.</summary>
        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Destroys obj at the end of the frame: a GameObject with its children and components, or
        /// only the given component. Until then it is still found and enumerated.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineLoop.DestroyLater(obj);
        }

        /// <summary>Destroys obj at once, as Destroy does at the end of the frame.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) EngineLoop.DestroyNow(obj);
        }

        public static Object Instantiate(Object original, Transform parent) { return Copier.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Copier.Instantiate(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        /// <summary>Components of type on active objects of the scene, in an array of that element type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Component> found = EngineLoop.FindComponents(type);
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result[i] = found[i];
            return result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            List<Component> found = EngineLoop.FindComponents(type);
            return found.Count > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    /// <summary>
    /// Instantiate's deep copy. Engine parts (types of the UnityEngine namespaces, and the .NET
    /// collections) have all their fields copied; scripts only what Unity would serialize: public or
    /// [SerializeField] fields, not readonly or [NonSerialized], of a serializable type. References
    /// to objects inside the copied tree go to their copies, other objects are kept, and plain data
    /// (arrays, lists, serializable classes, events) is copied rather than shared.
    /// </summary>
    static class Copier
    {
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object plain = (Object)memberwiseClone.Invoke(original, null);
                map[original] = plain;
                CopyFields(original.GetType(), original, plain, map);
                plain.name = original.name + "(Clone)";
                return plain;
            }

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key.GetType(), pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";

            // The copy is still outside the scene: place it, then let it wake.
            Transform transform = copy.transform;
            if (parent != null)
            {
                transform.Reparent(parent);
            }
            else if (!placed)
            {
                transform.position = source.transform.position;
                transform.rotation = source.transform.rotation;
            }
            if (placed)
            {
                transform.position = position;
                transform.rotation = rotation;
            }
            copy.isAsset = false;
            EngineLoop.SyncTree(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        /// <summary>New GameObjects and components for source and its children, fields not yet copied.</summary>
        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform from = source.transform;
            GameObject copy = new GameObject(source.name, from.GetType(), parent == null);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            Transform to = copy.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (parent != null) to.Reparent(parent);
            copy.engineActive = false;
            map[source] = copy;
            map[from] = to;
            pairs.Add(new KeyValuePair<Component, Component>(from, to));

            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed) continue;
                Component added = (Component)Activator.CreateInstance(component.GetType(), true);
                added.m_GameObject = copy;
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null) ((Behaviour)added).m_Enabled = behaviour.m_Enabled;
                copy.components.Add(added);
                map[component] = added;
                pairs.Add(new KeyValuePair<Component, Component>(component, added));
            }
            foreach (Transform child in from.children.ToArray())
            {
                if (!child.gameObject.destroyed) CopyTree(child.gameObject, to, map, pairs);
            }
            return copy;
        }

        /// <summary>Copies the fields type and its bases declare, down to the engine's own core types.</summary>
        static void CopyFields(Type type, object from, object to, Dictionary<object, object> map)
        {
            for (Type k = type; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Transform); k = k.BaseType)
            {
                bool engine = IsEngineType(k);
                foreach (FieldInfo field in k.GetFields(Declared))
                {
                    if (engine || IsSerialized(field)) field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        static bool IsEngineType(Type type)
        {
            string space = type.Namespace ?? "";
            return space == "UnityEngine" || space.StartsWith("UnityEngine.") || space == "System" || space.StartsWith("System.");
        }

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializable(field.FieldType);
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || (type.Namespace ?? "").StartsWith("System")) return false;
            return type.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(type);
        }

        /// <summary>True for values that can be shared as they are: numbers, strings and structs of them.</summary>
        static bool IsPlain(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (!type.IsValueType) return false;
            foreach (FieldInfo field in type.GetFields(Declared))
            {
                if (field.FieldType != type && !IsPlain(field.FieldType)) return false;
            }
            return true;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Type type = value.GetType();
            if (IsPlain(type) || value is Delegate || value is MemberInfo) return value;
            object copied;
            if (!type.IsValueType && map.TryGetValue(value, out copied)) return copied;
            if (value is Object) return value;

            if (type.IsValueType)
            {
                // value is a fresh box of the struct: its fields are copied in place.
                CopyFields(type, value, value, map);
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1 && !IsPlain(type.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (IsEngineType(type)) copied = memberwiseClone.Invoke(value, null);
            else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) copied = Activator.CreateInstance(type, true);
            else copied = RuntimeHelpers.GetUninitializedObject(type);
            map[value] = copied;
            CopyFields(type, value, copied, map);
            return copied;
        }
    }
}
