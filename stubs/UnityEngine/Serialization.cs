// Stand-in for Unity's serializer rules (Unity is not here): which fields are serialized, and copying them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's field rules, shared by Instantiate, JsonUtility and the view loader: public or
    /// [SerializeField] instance fields, not [NonSerialized], not readonly, of a serializable type
    /// (primitive, string, enum, engine object reference, [Serializable] class or struct, List or array of those).
    /// </summary>
    internal static class Serialization
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly sCoreLib = typeof(object).Assembly;

        internal static void ClearCache()
        {
            sFields.Clear();
        }

        /// <summary>Serialized fields of the type, base classes first (engine bases excluded).</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (sFields.TryGetValue(type, out FieldInfo[] found))
            {
                return found;
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !IsStopType(t); t = t.BaseType)
            {
                chain.Add(t);
            }
            chain.Reverse();
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (!IsSerializableType(f.FieldType))
                    {
                        continue;
                    }
                    fields.Add(f);
                }
            }
            found = fields.ToArray();
            sFields[type] = found;
            return found;
        }

        private static bool IsStopType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t.Assembly == sCoreLib;
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal))
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializableType(element);
            }
            return IsCustomType(t);
        }

        /// <summary>A [Serializable] class or struct of the game or the stubs (not a BCL collection, not a delegate).</summary>
        internal static bool IsCustomType(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface
                && !t.IsPrimitive && !t.IsEnum && t.Assembly != sCoreLib && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && !t.ContainsGenericParameters;
        }

        /// <summary>Element type of a T[] or List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        /// <summary>A new instance (constructor run when there is one).</summary>
        internal static object CreateObject(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        /// <summary>What Unity's serializer leaves in a field that holds nothing: "" , an empty list, a new instance; else null.</summary>
        internal static object DefaultFor(Type t)
        {
            if (t == typeof(string))
            {
                return string.Empty;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (ElementType(t) != null)
            {
                return CreateObject(t);
            }
            if (IsCustomType(t) && !t.IsValueType)
            {
                return CreateObject(t);
            }
            return null;
        }

        /// <summary>Copies the serialized fields of src into dst (same type), remapping engine object references.</summary>
        internal static void CopyFields(object src, object dst, Func<Object, Object> remap, int depth)
        {
            if (src is ISerializationCallbackReceiver before)
            {
                before.OnBeforeSerialize();
            }
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, remap, depth));
            }
            if (dst is ISerializationCallbackReceiver after)
            {
                after.OnAfterDeserialize();
            }
        }

        /// <summary>A serialized copy of a value: values and strings as is, lists and classes copied, references remapped.</summary>
        internal static object CopyValue(object v, Type declared, Func<Object, Object> remap, int depth)
        {
            if (v == null)
            {
                return depth < MaxDepth ? DefaultFor(declared) : null;
            }
            if (v is Object o)
            {
                return remap(o);
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
            {
                return v;
            }
            Type element = ElementType(t);
            if (t.IsArray)
            {
                Array src = (Array)v;
                Array copy = Array.CreateInstance(element, src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    copy.SetValue(CopyValue(src.GetValue(i), element, remap, depth + 1), i);
                }
                return copy;
            }
            if (element != null)
            {
                IList copy = (IList)CreateObject(t);
                foreach (object item in (IList)v)
                {
                    copy.Add(CopyValue(item, element, remap, depth + 1));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return t.IsValueType ? v : null;
            }
            object result = t.IsValueType ? v : CreateObject(t);
            CopyFields(v, result, remap, depth + 1);
            return result;
        }
    }
}
