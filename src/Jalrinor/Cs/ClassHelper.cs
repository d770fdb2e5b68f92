/*
 * Small debugging helpers: a dump of an object's public fields and a shortcut to the Unity log.
 */
using System.Linq;
using System.Reflection;

namespace Jalrinor.Cs
{
    public static class ClassHelper
    {
        /// <summary>
        /// The public fields as "name=value,name=value".
        /// </summary>
        public static string ToString<T>(T obj)
        {
            // Fields come from T, not the runtime type: a Player passed as a Boxer lists only
            // Boxer's fields. A null value prints as empty.
            return string.Join(",", typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(field => field.Name + "=" + field.GetValue(obj)));
        }
    }

    public static class Dev
    {
        public static class Log
        {
            public static void D(object message)
            {
                UnityEngine.Debug.Log(message);
            }
        }
    }
}
