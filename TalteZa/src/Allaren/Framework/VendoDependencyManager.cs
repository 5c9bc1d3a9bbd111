using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Allaren.Framework.Attributes;

namespace Allaren.Framework
{
    /// <summary>
    /// Hands out the platform's services: the class that a loaded assembly marks with
    /// [VendoDependencyExport(typeof(T))], one shared instance each, or one registered by hand.
    /// </summary>
    public static class VendoDependencyManager
    {
        private static readonly ConcurrentDictionary<Type, object> s_instances = new ConcurrentDictionary<Type, object>();

        /// <summary>The service of contract <typeparamref name="T"/>, or null when no assembly exports one.</summary>
        public static T Get<T>() where T : class
        {
            if (s_instances.TryGetValue(typeof(T), out var instance))
                return (T)instance;

            // a service that no loaded assembly exports yet is looked for again on the next call
            instance = CreateInstance(typeof(T));
            return instance == null ? null : (T)s_instances.GetOrAdd(typeof(T), instance);
        }

        /// <summary>Sets the service of contract <typeparamref name="T"/> (replaces an exported one).</summary>
        public static void Register<T>(T instance) where T : class
        {
            s_instances[typeof(T)] = instance;
        }

        private static object CreateInstance(Type contractType)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(x => x != null).ToArray();
                }

                var type = types.FirstOrDefault(x => x.IsClass && !x.IsAbstract
                    && x.GetCustomAttributes<VendoDependencyExportAttribute>(false).Any(a => a.ContractType == contractType));
                if (type != null)
                    return Activator.CreateInstance(type, true);
            }

            return null;
        }
    }
}
