// The host's wiring helpers: what a scene file would hold (serialized field values, hierarchy), set from code.
using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Wire
    {
        /// <summary>The field (serialized or not) or property of that name, on the type or a base type.</summary>
        private static MemberInfo Member(object target, string member)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MemberInfo found = (MemberInfo)t.GetField(member, flags) ?? t.GetProperty(member, flags);
                if (found != null)
                    return found;
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>Sets a field or property by name, as a scene's saved value would.</summary>
        public static T Set<T>(this T target, string member, object value)
        {
            MemberInfo found = Member(target, member);
            if (found is FieldInfo field)
                field.SetValue(target, value);
            else
                ((PropertyInfo)found).SetValue(target, value);
            return target;
        }

        public static T Get<T>(this object target, string member)
        {
            MemberInfo found = Member(target, member);
            return (T)(found is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)found).GetValue(target));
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
