/*
 * Scans a list of assemblies for exported classes, turns each class and contract pair into an
 * ExportComponentDefinition, and serves typed exports whose instances come from one cache keyed by
 * part type. Definitions are built on the first GetDefinitions call and dropped by AddAssembly, so
 * the next call rescans. Instances are never dropped, so a part created once stays shared across
 * contracts and later rescans. GetExports filters the definitions by contract type and optional
 * name, and wraps each one in an ExportComponent whose Instance goes through GetInstance.
 */
namespace ELMEVEX.ComponentModel.Composition
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Finds the parts that the given assemblies export (classes marked with an Export attribute of
    /// System.ComponentModel.Composition or System.Composition, or one derived from it, or inheriting an InheritedExport),
    /// and hands out their instances: one shared instance of each part.
    /// </summary>
    public class ExportComponentManager
    {
        private readonly List<Assembly> m_assemblies;
        /// <summary>
        /// Keyed by part type, not by contract, so a class exported under two contracts yields the
        /// same object for both.
        /// </summary>
        private readonly ConcurrentDictionary<Type, object> m_instances = new ConcurrentDictionary<Type, object>();
        private List<ExportComponentDefinition> m_definitions;

        public ExportComponentManager(params Assembly[] assemblies)
            : this((IEnumerable<Assembly>)assemblies)
        {
        }

        public ExportComponentManager(IEnumerable<Assembly> assemblies)
        {
            // Nulls and repeated assemblies are dropped, and a null sequence gives an empty
            // manager.
            m_assemblies = (assemblies ?? Enumerable.Empty<Assembly>()).Where(x => x != null).Distinct().ToList();
        }

        public void AddAssembly(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            // Adding an assembly a second time does nothing and keeps the cached definitions.
            if (m_assemblies.Contains(assembly))
                return;

            m_assemblies.Add(assembly);
            // The next GetDefinitions call rescans every assembly; instances already created stay
            // cached.
            m_definitions = null;
        }

        public IList<ExportComponentDefinition> GetDefinitions()
        {
            // Order is assemblies in the order they were added, and within each assembly types
            // sorted by ordinal full name.
            return m_definitions ?? (m_definitions = m_assemblies.SelectMany(GetDefinitions).ToList());
        }

        public IList<ExportComponent<T>> GetExports<T>()
        {
            return GetExports<T>(null);
        }

        public IList<ExportComponent<T>> GetExports<T>(string contractName)
        {
            // A null or empty name matches every contract name, otherwise the names must match
            // exactly. The contract type must equal T exactly. Each call makes a new list of new
            // wrappers, but the wrappers share the cached instances.
            return GetDefinitions()
                .Where(x => x.ContractType == typeof(T) && (string.IsNullOrEmpty(contractName) || x.ContractName == contractName))
                .Select(x => new ExportComponent<T>(x, () => GetInstance(x.PartType)))
                .ToList();
        }

        public IEnumerable<T> GetExportInstances<T>()
        {
            // Instances are only created as the result is enumerated.
            return GetExports<T>().Select(x => x.Instance);
        }

        private object GetInstance(Type partType)
        {
            // Passing true lets a non-public parameterless constructor be used; a part with no
            // parameterless constructor throws here, on the first access to Instance.
            return m_instances.GetOrAdd(partType, x => Activator.CreateInstance(x, true));
        }

        private static IEnumerable<ExportComponentDefinition> GetDefinitions(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types fail to load, the ones that did load are still scanned.
                types = e.Types.Where(x => x != null).ToArray();
            }

            // Only concrete, closed classes can be created; sorting by full name keeps the
            // definition order stable.
            foreach (var type in types.Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters).OrderBy(x => x.FullName, StringComparer.Ordinal))
            {
                // Distinct drops a pair reported twice, for example by an Export attribute and an
                // InheritedExport that name the same contract.
                foreach (var (contractType, contractName) in GetContracts(type).Distinct())
                    yield return new ExportComponentDefinition(contractType, contractName, type);
            }
        }

        private static IEnumerable<(Type, string)> GetContracts(Type type)
        {
            foreach (var attribute in type.GetCustomAttributes(false))
            {
                switch (attribute)
                {
                    // InheritedExportAttribute derives from the MEF ExportAttribute, so it has to
                    // be matched first and skipped here; the base-type pass below handles it.
                    case System.ComponentModel.Composition.InheritedExportAttribute _:
                        break;
                    case System.ComponentModel.Composition.ExportAttribute export:
                        // With no contract type, the class is exported under its own type.
                        yield return (export.ContractType ?? type, export.ContractName);
                        break;
                    case System.Composition.ExportAttribute export:
                        yield return (export.ContractType ?? type, export.ContractName);
                        break;
                }
            }

            // InheritedExport on a base class or an interface exports every class derived from it.
            var bases = type.GetInterfaces().Concat(EnumerateBaseTypes(type));
            // The class itself is prepended so that an InheritedExport placed on it also counts.
            // The contract type defaults to the type that carries the attribute, so an
            // InheritedExport on an interface exports the class under that interface.
            foreach (var baseType in bases.Prepend(type))
            {
                foreach (var export in baseType.GetCustomAttributes<System.ComponentModel.Composition.InheritedExportAttribute>(false))
                    yield return (export.ContractType ?? baseType, export.ContractName);
            }
        }

        private static IEnumerable<Type> EnumerateBaseTypes(Type type)
        {
            // Stops before object, so a class deriving directly from object yields nothing.
            for (var current = type.BaseType; current != null && current != typeof(object); current = current.BaseType)
                yield return current;
        }
    }
}
