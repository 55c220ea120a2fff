// Stand-in for the engine's Instantiate: clones a GameObject tree with its components, remapping references inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            Transform t = clone.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                // Only position and rotation keep their world values here, and the local scale
                // stays the source's; Unity also changes the local scale so the world scale stays
                // where it can.
                if (worldPositionStays && !position.HasValue)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (clone.activeInHierarchy) EngineHost.Activate(clone);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            if (source.transform is RectTransform rect) CopyFields(rect, go.transform, map, typeof(RectTransform));
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        static bool IsEngineCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, Type only = null)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && !IsEngineCore(t); t = t.BaseType)
            {
                if (only != null && t != only) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        /// <summary>
        /// As the engine's serializer does for a new component: serialized strings, arrays, lists and
        /// [Serializable] class fields are never null.
        /// </summary>
        internal static void FillSerialized(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(object) && !IsEngineCore(t); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        value = Activator.CreateInstance(ft, true);
                        FillSerialized(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        /// <summary>The engine copies what it serializes: all of its own components' state, and the public or [SerializeField] fields of scripts.</summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            // Only the field's modifiers and attribute are checked in this stub; Unity also skips
            // fields whose type it cannot serialize, such as a dictionary, which this stub still
            // sets on the clone.
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(Remap(item, map));
                return copy;
            }
            if (type.IsSerializable || type.IsValueType)
            {
                if (type.IsValueType && !type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsValueType)) return value;
                object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                // A class instance reached by two fields is copied once and shared in the clone,
                // unlike Unity's serializer, which gives each field its own copy of a plain
                // serializable class.
                if (map.TryGetValue(value, out object done)) return done;
                if (!type.IsValueType) map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
