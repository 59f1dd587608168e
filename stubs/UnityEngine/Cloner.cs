// Stand-in for the Unity engine (UnityEngine): Instantiate and the script serialization it rests
// on. A copy gets its components' public and [SerializeField] fields; references to objects inside
// the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Transform sourceTransform = source?.transform;
            // With a parent and no position or rotation given, the clone keeps the original's
            // world position and rotation. Unity by default uses the original's position and
            // rotation as the clone's local position and rotation under the parent.
            return Instantiate(original, parent, sourceTransform != null ? sourceTransform.position : Vector3.zero, sourceTransform != null ? sourceTransform.rotation : Quaternion.identity);
        }

        internal static Object Instantiate(Object original, Transform parent, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Cloner cloner = new Cloner();
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = cloner.CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = cloner.CloneTree(source, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs) cloner.CopyComponent(pair.Key, pair.Value);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            if (parent != null) root.transform.SetParent(parent, true);
            if (root.IsLive) World.LiveChanged(root, false);
            return original is Component ? cloner.map[original] : root;
        }

        GameObject CloneTree(GameObject source, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyEngineState(source.transform, this);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component component = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(component);
                map[c] = component;
                pairs.Add(new KeyValuePair<Component, Component>(c, component));
            }
            foreach (Transform child in source.transform.ChildList())
            {
                GameObject childCopy = CloneTree(child.gameObject, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            map[original] = copy;
            CopyFields(original, copy);
            copy.CopyEngineState(original, this);
            return copy;
        }

        void CopyComponent(Component source, Component copy)
        {
            CopyFields(source, copy);
            copy.CopyEngineState(source, this);
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        void CopyFields(Object source, Object copy)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject)) continue;
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType)
                    {
                        field.SetValue(copy, CopyEngineValue(field.GetValue(source)));
                    }
                    else if (Serialization.IsSerialized(field) && Serialization.TryCopy(field.GetValue(source), field.FieldType, this, out object value, 0))
                    {
                        field.SetValue(copy, value);
                    }
                }
            }
        }

        // The engine's own fields: objects inside the copy are mapped, collections copied.
        internal object CopyEngineValue(object value)
        {
            if (value is Object o) return Map(o);
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyEngineValue(array.GetValue(i)), i);
                return result;
            }
            if (value is IDictionary dictionary && value.GetType().IsGenericType)
            {
                IDictionary result = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary) result[entry.Key] = CopyEngineValue(entry.Value);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(CopyEngineValue(item));
                return result;
            }
            return value;
        }

        internal Object Map(Object o)
        {
            if (ReferenceEquals(o, null)) return null;
            return map.TryGetValue(o, out Object copy) ? copy : o;
        }
    }

    // Which script fields the engine serializes, as Unity does: public or [SerializeField], not
    // static, readonly or [NonSerialized], of a serializable type.
    internal static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized) return false;
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(field.FieldType, true);
        }

        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == engine && t.IsValueType) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializableType(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.GetCustomAttribute<SerializableAttribute>() != null && t.Assembly != typeof(object).Assembly;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(field)) yield return field;
        }

        // A new script gets what Unity's serializer would give it: empty strings, arrays and lists,
        // and instances of serializable classes, where its own initialisers left null.
        internal static void InitDefaults(object target) { InitDefaults(target, 0); }

        static void InitDefaults(object target, int depth)
        {
            if (depth > 7 || target.GetType().Assembly == engine) return;
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null || typeof(Object).IsAssignableFrom(field.FieldType)) continue;
                object value = NewDefault(field.FieldType, depth);
                if (value != null) field.SetValue(target, value);
            }
        }

        static object NewDefault(Type t, int depth)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t.IsClass && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object instance = Activator.CreateInstance(t, true);
                InitDefaults(instance, depth + 1);
                return instance;
            }
            return null;
        }

        internal static bool TryCopy(object value, Type type, Cloner cloner, out object result, int depth)
        {
            result = null;
            // A null field is copied as null. Unity's serializer gives the copy an empty string,
            // array or list, or a new instance of the serializable class, because it does not keep
            // null for such fields.
            if (value == null) return true;
            if (value is Object o) { result = cloner.Map(o); return true; }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) { result = value; return true; }
            if (value is Array array)
            {
                Type element = array.GetType().GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    TryCopy(array.GetValue(i), element, cloner, out object item, depth + 1);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (value is IList list && type.IsGenericType)
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object entry in list)
                {
                    TryCopy(entry, element, cloner, out object item, depth + 1);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (depth > 7) return false;
            object instance = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo field in SerializedFields(value.GetType()))
                if (TryCopy(field.GetValue(value), field.FieldType, cloner, out object fieldValue, depth + 1))
                    field.SetValue(instance, fieldValue);
            result = instance;
            return true;
        }
    }
}
