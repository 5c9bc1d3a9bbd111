/*
 * Looks up property values on model objects through getters registered per model type, and lists
 * the properties a print layer can use for a type. Subclasses call Register with a
 * TypeReferencesResolver whose named getters either stand in for an existing property or add a new
 * one. IsApplicable and Resolve find the resolver for a type, optionally walking base types, and
 * then pick the getter by property name. GetPropertiesForType merges public instance properties
 * with the adding getters and caches the result per type, so registrations should be made before a
 * type is first listed.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TalteZa.Printing.EscPos.Nodes
{
    /// <summary>
    /// One registered getter: its name, the type it returns, and whether it adds a new property to
    /// the declaring type (true) or replaces an existing property of the same name (false).
    /// </summary>
    public class PropertyResolver
    {
        public Type DeclaringType { get; set; }

        public Type PropertyType { get; set; }

        public string Name { get; set; }

        public Func<object, object> ValueGetter { get; set; }

        public bool ExtendsDeclaringType { get; set; }
    }


    public class ReferenceResolver : IReferenceResolver
    {
        /// <summary>
        /// Keyed by exact model type; the search through base types is done by
        /// TryGetResolverRecursive.
        /// </summary>
        private readonly IDictionary<Type, ITypeReferencesResolver> m_typeReferencesResolversDictionary
            = new ConcurrentDictionary<Type, ITypeReferencesResolver>();

        /// <summary>
        /// Filled once per type by GetPropertiesForType; a later Register does not refresh a type
        /// that is already cached.
        /// </summary>
        private readonly IDictionary<Type, PropertyInfoModel[]> m_cachedPropertyInfosForModel
            = new ConcurrentDictionary<Type, PropertyInfoModel[]>();

        /// <summary>
        /// Succeeds only when a resolver exists for the type and holds an entry named propertyName
        /// with a non-null PropertyType; in every other case valueGetter is set to null.
        /// </summary>
        public bool IsApplicable(Type parentType, string propertyName, out PropertyResolver valueGetter)
        {
            if (TryGetResolverRecursive(m_typeReferencesResolversDictionary, parentType, out ITypeReferencesResolver referencesResolver))
            {
                if (referencesResolver?.PropertyResolvers.TryGetValue(propertyName, out PropertyResolver property) == true)
                {
                    if (property?.PropertyType != null)
                    {
                        valueGetter = property;
                        return true;
                    }
                }
            }
            valueGetter = null;
            return false;
        }

        public bool IsApplicable(Type parentType, string propertyName)
        {

            return IsApplicable(parentType, propertyName, out PropertyResolver valueGetter);
        }

        /// <summary>
        /// Returns null when there is no resolver, no matching name or no getter, so a caller
        /// cannot tell these apart from a getter that returned null; obj must not be null because
        /// GetType is called on it.
        /// </summary>
        public object Resolve(object obj, string propertyName)
        {
            if (TryGetResolverRecursive(m_typeReferencesResolversDictionary, obj.GetType(), out ITypeReferencesResolver referencesResolver))
            {
                if (referencesResolver?.PropertyResolvers.TryGetValue(propertyName, out PropertyResolver property) == true)
                {
                    if (property?.ValueGetter != null)
                    {
                        return property.ValueGetter(obj);
                    }
                }
            }
            return null;
        }

        public PropertyInfoModel[] GetPropertiesForType(Type type, bool deep)
        {
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            IList<PropertyInfoModel> resuList = new List<PropertyInfoModel>();
            void CreateResolver(Type propertyType, string propertyName)
            {
                // Primitives and strings are taken as declared, with no resolver lookup; an int
                // property Count gives one entry of type int named Count.
                if (propertyType.IsPrimitive || (propertyType.IsClass && propertyType == typeof(string)))
                {
                    resuList.Add(new PropertyInfoModel(this) { PropertyType = propertyType, PropertyName = propertyName });
                }
                else
                {
                    // Strings are IEnumerable but were handled above; for other collections the
                    // element type is the first generic argument (string for List<string>) or else
                    // the array element type.
                    if (typeof(IEnumerable).IsAssignableFrom(propertyType))
                    {
                        PropertyInfoModel result = new PropertyInfoModel(this) { PropertyType = propertyType, PropertyName = propertyName };
                        Type enumarationType = propertyType.GenericTypeArguments?.FirstOrDefault() ?? propertyType.GetElementType();
                        if (enumarationType != null)
                        {
                            result.EnumarationType = enumarationType;
                        }
                        resuList.Add(result);
                    }
                    else
                    {
                        // A replacing getter with the same name puts its own return type and name
                        // in place of the declared property, while an adding getter or no getter
                        // keeps the declared type.
                        if(IsApplicable(type, propertyName, out PropertyResolver valueGetter))
                        {
                            if (!valueGetter.ExtendsDeclaringType)
                            {
                                resuList.Add(new PropertyInfoModel(this) { PropertyType = valueGetter.PropertyType, PropertyName = valueGetter.Name });
                            }
                            else
                            {
                                resuList.Add(new PropertyInfoModel(this) { PropertyType = propertyType, PropertyName = propertyName });
                            }
                        }
                        else
                        {
                            resuList.Add(new PropertyInfoModel(this) { PropertyType = propertyType, PropertyName = propertyName });
                        }
                    }
                }
            }

            if (m_cachedPropertyInfosForModel.TryGetValue(type, out PropertyInfoModel[] result))
            {
                return result;
            }
            
            foreach (var property in properties)
            {
                CreateResolver(property.PropertyType, property.Name);
            }

            // Adding getters are appended after the reflected properties and go through the same
            // classification; only an exact type match is used here, without the base-type search.
            if (m_typeReferencesResolversDictionary.TryGetValue(type, out ITypeReferencesResolver resolver))
            {
                foreach (var item in resolver?.PropertyResolvers.Values?.Where(x => x?.ExtendsDeclaringType == true))
                {
                    CreateResolver(item.PropertyType, item.Name);
                }
            }

            m_cachedPropertyInfosForModel[type] = resuList.ToArray();
            return resuList.ToArray();
        }

        protected void Register<TModel>(TypeReferencesResolver<TModel> referencesResolver)
            where TModel : class
        {
            m_typeReferencesResolversDictionary[typeof(TModel)] = referencesResolver;
        }

        /// <summary>
        /// Any exception from Resolve or from the cast gives default(T); a null result cast to int
        /// fails to unbox, so 0 is returned.
        /// </summary>
        protected T TryResolveDefault<T>(object obj, string propertyName)
        {
            try
            {
                return (T)Resolve(obj, propertyName);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Only the attribute on the starting type decides whether base types are searched, and
        /// without the attribute none are. With B : A, the attribute on B and a resolver for A
        /// only, the loop moves from B to A and finds it; the walk stops at a type whose BaseType
        /// is null.
        /// </summary>
        private bool TryGetResolverRecursive(IDictionary<Type, ITypeReferencesResolver> dictionary, Type parentType, out ITypeReferencesResolver resolver)
        {
            var currentType = parentType;
            bool searchInBaseTypes = currentType.GetCustomAttribute<PrintReferenceResolverAttribute>()?.SearchInBaseTypes == true;
            while (!dictionary.TryGetValue(currentType, out resolver))
            {
                if (currentType.BaseType == null || !searchInBaseTypes)
                {
                    break;
                }
                currentType = currentType.BaseType;
            }
            return resolver != null;
        }

    }

    public class PrintReferenceResolverAttribute : Attribute
    {
        /// <summary>
        /// Defaults to true, so applying the attribute without arguments turns the base-type search
        /// on.
        /// </summary>
        public bool SearchInBaseTypes { get; set; } = true;
    }

    public class TypeReferencesResolver<TModel>
        : ITypeReferencesResolver
        where TModel : class
    {
        private readonly IDictionary<string, PropertyResolver> m_propertyResolvers
            = new Dictionary<string, PropertyResolver>();

        public IDictionary<string, PropertyResolver> PropertyResolvers
        {
            // Each read wraps the dictionary in a new read-only view, so callers cannot add
            // entries but do see later registrations.
            get { return new System.Collections.ObjectModel.ReadOnlyDictionary<string, PropertyResolver>(m_propertyResolvers); }
        }

        /// <summary>
        /// The getter replaces the model property of the same name in listings and lookups.
        /// </summary>
        public void RegisterReplacing<TRef>(string propertyName, Func<TModel, TRef> referenceValueGetter)
        {
            RegisterCore(propertyName, referenceValueGetter, false);
        }

        /// <summary>
        /// The getter adds a property that the model type does not declare.
        /// </summary>
        public void RegisterExtending<TRef>(string propertyName, Func<TModel, TRef> referenceValueGetter)
        {
            RegisterCore(propertyName, referenceValueGetter, true);
        }

        private void RegisterCore<TRef>(string propertyName, Func<TModel, TRef> referenceValueGetter, bool extends)
        {
            // Registering the same name again overwrites the earlier getter, including its
            // replacing or adding flag.
            m_propertyResolvers[propertyName] = new PropertyResolver<TModel, TRef>
            {
                Name = propertyName,
                ValueGetter = referenceValueGetter,
                ExtendsDeclaringType = extends,
            }.ToNonGeneric();
        }
    }
}
