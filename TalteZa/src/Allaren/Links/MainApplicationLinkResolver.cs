/*
 * Turns app links into deferred actions. The constructor collects the exported link controllers
 * and maps each of their methods to a lowercased address. ResolveCore first rewrites record-card
 * links into the tid form, then looks the link's host and path up in that map. It binds the query
 * string to the method's parameters and returns a delegate that later invokes the method and
 * awaits its task. UriObjectMapper fills a single object parameter from dotted and indexed keys,
 * and TidLinkController shows a record by its type number and id.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Zalledor.Logic.Controllers.Translations;
using FenraNix.Utils;
using Allaren.API.DTO;
using Allaren.UI.EntityUI;
using Allaren.Utils;
using Allaren.Logic;

namespace Allaren.Links
{
    public class MainApplicationLinkResolver : ApplicationLinkResolver
    {
        /// <summary>
        /// Lowercased address to controller and method; every read and write locks on the
        /// dictionary itself.
        /// </summary>
        private IDictionary<string, LinkInfo> m_actions = new Dictionary<string, LinkInfo>();

        public MainApplicationLinkResolver()
        {
            RefreshLinkInfos();
        }

        protected override Func<Task> ResolveCore(Uri url)
        {
            TryMapAllarenTidLink(ref url);


            LinkInfo link = null;
            lock (m_actions)
            {
                // Only the path is lowered here, and the key must equal one that
                // RegisterLinkController built; when no key matches, the link resolves to null.
                var key = $"/{url.Host}{url.AbsolutePath.ToLower()}";
                link = m_actions.TryGetValueDefault(key, null);
                if (link == null)
                    return null;
            }


            var urlArguments = HttpUtility.ParseQueryString(url.Query);

            var parameters = link.Method.GetParameters();
            // The arguments are bound now, at resolve time, and the returned delegate passes this
            // same array every time it runs.
            var margs = new object[parameters.Length]; // Actual Method Arguments
            var objectMapper = new UriObjectMapper(urlArguments);

            // First form: a first parameter of type List of string pairs gets one pair per query
            // key, and any other parameters stay null; a key given twice yields one pair whose
            // values are joined by commas.
            if (parameters.Length > 0 && parameters[0].ParameterType == typeof(List<KeyValuePair<string, string>>))
            {
                margs[0] = urlArguments.AllKeys.Select(x => new KeyValuePair<string, string>(x, urlArguments[x]))
                    .ToList();
            }
            else if (parameters.Length == 1
                     && parameters[0].ParameterType.GetTypeInfo().IsClass &&
                     parameters[0].ParameterType != typeof(string) &&
                     parameters[0].ParameterType.GetTypeInfo().DeclaredConstructors
                         .FirstOrDefault(x => x.GetParameters().Length == 0 && x.IsPublic) != null)
            {
                // Second form: a lone class-typed parameter, other than string, with a public
                // parameterless constructor is built from all the keys; for example,
                // ?name=x&filter.type=2 fills Name and Filter.Type.
                var type = parameters[0].ParameterType;
                margs[0] = objectMapper.Get(type);
            }
            else
            {
                // Third form: each parameter takes the first value of the query key equal to its
                // lowercased name, converted by DataHelper with null as the fallback; for example,
                // Show(int type, int id) with ?type=2&id=7012 binds 2 and 7012.
                for (var i = 0; i < parameters.Length; i++)
                {
                    var paramName = parameters[i].Name.ToLower();
                    string paramValue = null;
                    var paramType = parameters[i].ParameterType;
                    paramValue = urlArguments.GetValues(paramName.ToLower())?.FirstOrDefault();

                    margs[i] = typeof(IList<KeyValuePair<string, string>>).IsAssignableFrom(paramType)
                        ? urlArguments
                        : DataHelper.TryChangeTypeDefault(paramValue, parameters[i].ParameterType, null);
                }
            }

            // Only a method that returns a Task is awaited; an exception thrown while the method
            // itself runs comes out of Invoke wrapped in a TargetInvocationException.
            return async () =>
            {
                var linkTask = link.Method.Invoke(link.Controller, margs) as Task;
                if (linkTask != null)
                    await linkTask.TryGetObjectResultAsync();
            };
        }

        /// <summary>
        /// Called only from the constructor, so the map holds the controllers exported at that
        /// moment.
        /// </summary>
        private void RefreshLinkInfos()
        {
            lock (m_actions)
            {
                m_actions.Clear();

                foreach (var instance in AppComponentsManager.ExportManager.GetExportInstances<ILinkController>())
                    RegisterLinkController(instance);
            }
        }

        /// <summary>
        /// A controller whose type, counting inherited attributes, has no LinkControllerAttribute
        /// registers nothing and gives false.
        /// </summary>
        private bool RegisterLinkController(object controller)
        {
            AllarenGuard.ArgumentNotNull(controller, nameof(controller));

            var type = controller.GetType();
            var controllerAttribute = type.GetTypeInfo().GetCustomAttribute<LinkControllerAttribute>(true);
            if (controllerAttribute == null)
                return false;


            // GetRuntimeMethods also yields inherited and non-public methods, so each of these
            // except object's own gets an address. Overloads share one address, and the first
            // method listed keeps it, as does the first controller to claim an address.
            foreach (var method in type.GetRuntimeMethods())
            {
                if (!method.IsGenericMethod &&
                    !method.IsAbstract &&
                    method.DeclaringType != typeof(object))
                {
                    // The key is the attribute's Address followed directly by the method name,
                    // both lowercased.
                    var methodHelpUrl = (controllerAttribute.Address + method.Name).ToLower();
                    var methodInfo = new LinkInfo {Controller = controller, Method = method, BaseUrl = methodHelpUrl};

                    if (!m_actions.ContainsKey(methodHelpUrl))
                        m_actions.Add(methodHelpUrl, methodInfo);
                }
            }

            return true;
        }

        #region Special Links

        private static bool TryMapAllarenTidLink(ref Uri url)
        {
            // "allaren://tid/2:7012" (or "vendo://tid/2:7012", the address of a record's card, LogicEntityVM.Address)
            if ((url.Scheme == "allaren" || url.Scheme == "vendo") && url.Host == "tid" && url.AbsolutePath.Contains(":"))
            {
                var p = url.AbsolutePath.ToLower().TrimStart('/').Split(':');
                if (p.Length == 2 && p[0].TryParse(out int type) && p[1].TryParse(out int id))
                {
                    url = new Uri($"talteza://tid/show?type={type}&id={id}");
                    return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// What an address resolves to: the controller instance, the method invoked on it, and the
        /// key it was registered under.
        /// </summary>
        private class LinkInfo
        {
            public object Controller { get; set; }
            public MethodInfo Method { get; set; }
            public string BaseUrl { get; set; }
        }

        /// <summary>
        /// Builds an object from query keys written as property paths, where a dot steps into a
        /// property and [n] picks an array element. Each key is parsed once into a chain of
        /// dependencies. A value read by GetSinglePropertyValue is removed from the list, so no
        /// later lookup reads it again.
        /// </summary>
        private class UriObjectMapper
        {
            /// <summary>
            /// RexBrackets splits an index such as "[2]" off a segment; RexSearchBracket captures
            /// the text inside a bracket pair.
            /// </summary>
            private const string RexBrackets = @"\[\d*\]";
            private const string RexSearchBracket = @"\[([^\]]+)\]";

            private List<UriArgument> m_arguments;

            public UriObjectMapper(NameValueCollection nameValues)
            {
                m_arguments = new List<UriArgument>();

                foreach (var key in nameValues.AllKeys)
                {
                    UriObjectDependency currentPath = null;
                    var dependencies = new List<UriObjectDependency>();
                    // Example: "items[2].name" splits into "items[2]" and "name", and "items[2]"
                    // splits again into "items" and an empty piece. This gives items (level 0),
                    // items[2] (level 1, index 2) and items[2].name (level 2). A plain key "id"
                    // gives just id at level 0.
                    var keys = key.Split('.');
                    foreach (var k in keys)
                    {
                        var keysWithoutBrackets = Regex.Split(k, RexBrackets);
                        foreach (var iWithoutBrackets in keysWithoutBrackets)
                        {
                            int? index = null;

                            // An empty piece marks where a bracket stood. The index is read back
                            // from the whole key by matching the current path followed by a
                            // bracket, so items followed by [2] yields 2.
                            if (string.IsNullOrEmpty(iWithoutBrackets))
                            {
                                var regex = new Regex(currentPath != null ? Regex.Escape(currentPath.Path) + RexSearchBracket : RexSearchBracket);
                                var match = regex.Match(key);
                                DataHelper.TryChangeType(match.Groups[1].Value, out index);
                            }

                            // Paths are lowercased and carry earlier indexes, so the same property
                            // name under different elements stays distinct.
                            var path = "";
                            if (currentPath != null)
                            {
                                path = currentPath.Path;
                                if (index != null)
                                    path += $"[{index.Value}]";
                                if (!string.IsNullOrEmpty(iWithoutBrackets))
                                    path += "." + iWithoutBrackets.ToLower();
                            }
                            else
                            {
                                path = iWithoutBrackets.ToLower();
                                if (index != null)
                                    path += $"[{index.Value}]";
                            }

                            currentPath = new UriObjectDependency(currentPath != null ? currentPath.Level + 1 : 0,
                                path, index);
                            dependencies.Add(currentPath);
                        }
                    }

                    m_arguments.Add(new UriArgument(dependencies, nameValues[key]));
                }
            }


            /// <summary>
            /// Value types and strings come from a one-segment key whose path equals prefix. With
            /// no such key, a string gives null and other types their default; a failed conversion
            /// also gives the default. Classes are built by GetObject, under a level-0 parent named
            /// prefix when one is given.
            /// </summary>
            public object Get(Type type, string prefix = null)
            {
                if (!type.GetTypeInfo().IsClass || type == typeof(string))
                {
                    var argument = m_arguments.FirstOrDefault(x =>
                        x.Dependencies.Count == 1 && x.Dependencies[0].Path == prefix);
                    if (argument == null)
                        return type == typeof(string) ? null : Activator.CreateInstance(type);

                    var singleValue = GetSinglePropertyValue(type, argument);
                    object instanceValue;
                    if (!DataHelper.TryChangeType(singleValue, type, out instanceValue))
                        return Activator.CreateInstance(type);
                    return instanceValue;
                }

                var parent = !string.IsNullOrEmpty(prefix) ? new UriObjectDependency(0, prefix) : null;
                return GetObject(type, parent);
            }

            private object GetObject(Type type, UriObjectDependency parent = null)
            {
                // A type without a public parameterless constructor can't be built and gives null.
                if (type.GetTypeInfo().DeclaredConstructors.FirstOrDefault(x =>
                    x.GetParameters().Length == 0 &&
                    x.IsPublic) == null) return null;

                object instance = null;

                // The instance is created only when a first property value is set, so a type that
                // no key matches yields null, not an empty object.
                Func<object> GetInstance = () =>
                {
                    if (instance == null) instance = Activator.CreateInstance(type);
                    return instance;
                };

                var properties = type.GetRuntimeProperties();
                foreach (PropertyInfo property in properties)
                {
                    if (!property.CanWrite) continue;

                    // A property matches the first key whose dependency at the same level has the
                    // same path; for example, Filter.Type at level 1 matches filter.type.
                    var level = parent != null ? parent.Level + 1 : 0;
                    var path = parent != null
                        ? parent.Path + "." + property.Name.ToLower()
                        : property.Name.ToLower();

                    var argument = m_arguments.FirstOrDefault(x =>
                        x.Dependencies.Count - 1 >= level && x.Dependencies[level].Path == path);

                    if (argument != null)
                    {
                        // Scalars and strings take the key's raw value. Other class types recurse
                        // with that key's dependency as the parent, so every key under the same
                        // prefix feeds the nested object.
                        if (!property.PropertyType.GetTypeInfo().IsClass || property.PropertyType == typeof(string))
                        {
                            var value = GetSinglePropertyValue(property.PropertyType, argument);
                            SetValue(GetInstance, property, value);
                        }
                        else
                        {
                            var parentPath = argument.Dependencies[level];
                            var value = GetComplexPropertyValue(property.PropertyType, parentPath);
                            SetValue(GetInstance, property, value);
                        }
                    }
                }

                return instance;
            }

            private object GetSinglePropertyValue(Type type, UriArgument argument)
            {
                // Enums are matched by name, ignoring case, then by their numeric value as text.
                // For enum { A = 0, B = 1 }, both "b" and "1" give B. With no match, the enum's
                // zero value is returned and the argument stays in the list.
                if (type.GetTypeInfo().IsEnum)
                {
                    var values = Enum.GetValues(type);
                    for (var i = 0; i < values.Length; i++)
                    {
                        var value = values.GetValue(i);
                        if (argument.Value.ToLower() == value.ToString().ToLower())
                        {
                            m_arguments.Remove(argument);
                            return value;
                        }
                    }

                    for (var i = 0; i < values.Length; i++)
                    {
                        var value = values.GetValue(i);
                        if (argument.Value.ToLower() == Convert.ChangeType(value, Enum.GetUnderlyingType(type)).ToString())
                        {
                            m_arguments.Remove(argument);
                            return value;
                        }
                    }

                    return Activator.CreateInstance(type);
                }

                // Other types get the raw string back, and SetValue converts it to the property's
                // type.
                m_arguments.Remove(argument);
                return argument.Value;
            }


            private object GetComplexPropertyValue(Type type, UriObjectDependency parent)
            {
                // Generic types and types with a generic base type are not built; the null leaves
                // the property unset. An array with no element set also gives null.
                if (type.GetTypeInfo().IsGenericType ||
                    type.GetTypeInfo().BaseType.GetTypeInfo().IsGenericType) return null;

                if (type.IsArray)
                {
                    var array = GetArrayPropertyValues(type.GetElementType(), parent);
                    if (array?.Length > 0) return array;
                    return null;
                }

                return GetObject(type, parent);
            }

            private Array GetArrayPropertyValues(Type type, UriObjectDependency parent)
            {
                // Takes every key whose chain passes through the parent's path. Example: for
                // items, the keys items[0]=a and items[2]=c give a length of max(2 keys, highest
                // index 2 + 1) = 3, so a string array becomes [a, null, c]. An element with no
                // index at the next level is skipped.
                var arguments = m_arguments.Where(x => x.Dependencies.Any(y => y.Path == parent.Path))
                    .Where(x => x != null).ToList();
                if (arguments.Count == 0)
                    return null;

                Array array = null;

                Func<Array> GetInstance = () =>
                {
                    if (array == null)
                        array = Array.CreateInstance(type, Math.Max(arguments.Count,
                            arguments.Max(x => x.Dependencies.FirstOrDefault(y => y.Level == parent.Level + 1)?.Index ?? -1) + 1));

                    return array;
                };

                foreach (var arg in arguments)
                {
                    var dep = arg.Dependencies.FirstOrDefault(x => x.Level == parent.Level + 1);
                    if (!type.GetTypeInfo().IsClass || type == typeof(string))
                    {
                        var val = GetSinglePropertyValue(type, arg);
                        if (val != null)
                        {
                            if (dep?.Index != null)
                                GetInstance().SetValue(val, dep.Index.Value);
                        }
                    }
                    else
                    {
                        // Class elements are built under the indexed dependency, so items[0].name
                        // fills element 0's Name.
                        var val = dep != null ? GetObject(type, dep) : null;
                        if (val != null)
                        {
                            if (dep.Index != null)
                                GetInstance().SetValue(val, dep.Index.Value);
                        }
                    }
                }

                return array;
            }

            private void SetValue(Func<object> instance, PropertyInfo property, object value)
            {
                // A null value leaves the property untouched and creates no instance; a value
                // DataHelper can't convert to the property's type is dropped as well.
                if (value == null) return;

                object propValue;
                if (DataHelper.TryChangeType(value, property.PropertyType, out propValue))
                    property.SetValue(instance(), propValue, null);
            }


            /// <summary>
            /// One query pair: its parsed chain of dependencies, from level 0 outward, and its raw
            /// value.
            /// </summary>
            private class UriArgument
            {
                internal IList<UriObjectDependency> Dependencies { get; }
                internal string Value { get; }

                public UriArgument(IList<UriObjectDependency> dependency, string value)
                {
                    Dependencies = dependency;
                    Value = value;
                }
            }

            /// <summary>
            /// One step of a key's chain: Level is its depth from 0, Path the lowercased path up to
            /// and including this step with its indexes, and Index the bracket number when the step
            /// is an element.
            /// </summary>
            private class UriObjectDependency
            {
                internal int Level { get; }
                internal int? Index { get; }
                internal string Path { get; }

                public UriObjectDependency(int level, string path = null, int? index = null)
                {
                    Level = level;
                    Path = path;
                    Index = index;
                }
            }
        }

        [LinkControllerAttribute("/tid")]
        private class TidLinkController : ILinkController
        {
            /// <summary>
            /// If DataHelper can't convert the type number to TypDanychRekordu, this throws
            /// NotSupportedException with a translated message; otherwise AllarenEntityUIManager
            /// shows record id of that type.
            /// </summary>
            public async Task Show(int type, int id)
            {
                if (!DataHelper.TryChangeType(type, out TypDanychRekordu entityType))
                {
                    throw new NotSupportedException(
                        NetTranslationsHelper._TX("Ten rodzaj obiektu ALLAREN nie jest wspierany w TalteZa."));
                }

                await AllarenEntityUIManager.ShowAsync(entityType, id);
            }
        }
    }
}
