using System;
using System.Reflection;

namespace ValsaZa
{
    /// <summary>
    /// 通过反射深拷贝对象
    /// </summary>
    public static class DeepCopyHelper
    {
        /// <summary>
        /// Every referenced non-array class needs a public parameterless constructor, and the graph
        /// must be acyclic, since a cycle recurses until the stack overflows. Shared references
        /// become separate copies.
        /// </summary>
        public static T DeepCopyByReflect<T>(T obj)
        {
            return (T)Copy(obj);
        }

        private static object Copy(object obj)
        {
            if (obj == null || obj is string || obj.GetType().IsValueType)
                return obj;
            if (obj is Array array)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    arrayCopy.SetValue(Copy(array.GetValue(i)), i);
                return arrayCopy;
            }
            object copy = Activator.CreateInstance(obj.GetType());
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                field.SetValue(copy, Copy(field.GetValue(obj)));
            return copy;
        }
    }
}
