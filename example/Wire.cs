// The host's wiring helpers: what a scene file would hold (serialized field values, hierarchy), set from code.
using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Wire
    {
        /// <summary>Sets a field (serialized or not) or property by name, as a scene's saved value would.</summary>
        public static T Set<T>(this T target, string member, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(member, flags);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return target;
                }
                PropertyInfo property = t.GetProperty(member, flags);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        public static T Get<T>(this object target, string member)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(member, flags);
                if (field != null)
                    return (T)field.GetValue(target);
                PropertyInfo property = t.GetProperty(member, flags);
                if (property != null)
                    return (T)property.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>A new GameObject under a parent (or at the root).</summary>
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }
    }
}
