using System;
using System.Reflection;

namespace FenraNix.Utils
{
    /// <summary>
    /// Finds events of objects by name.
    /// </summary>
    public static class EventUtils
    {
        /// <summary>
        /// The event of the object's type (or of one of its interfaces) with the given name; null when there is none.
        /// </summary>
        public static EventInfo GetEvent(object obj, string name, bool nonPublic)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            var flags = BindingFlags.Instance | BindingFlags.Public | (nonPublic ? BindingFlags.NonPublic : 0);
            var type = obj.GetType();
            var result = type.GetEvent(name, flags);
            if (result != null)
                return result;

            foreach (var @interface in type.GetInterfaces())
            {
                result = @interface.GetEvent(name, flags);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
