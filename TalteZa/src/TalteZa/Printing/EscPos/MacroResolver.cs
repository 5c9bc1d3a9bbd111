/*
 * Expands {…} placeholders in template text by reading values from a data object through
 * reflection. Resolve hands each placeholder body to ResolveMacro and splits off an optional
 * format= option. It then looks the value up through GetPropertyValue and turns it into text.
 * GetPropertyValue walks a dotted path one segment at a time through ResolveReference. That method
 * handles bracket indexers, a single parenthesised method call, an optional external
 * ReferenceResolver and plain public properties. Public property lists are cached per type, and
 * the finished text goes through Normalize before it is returned.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.XamForms.Utils;
using FenraNix.UI.ComponentModel;

namespace TalteZa.Printing.EscPos
{
    public class MacroResolver
    {
        /// <summary>
        /// Adapts an enum value to IMemberDescriptor so UIMemberDescriptor.Create can produce its
        /// display name. The name is the value's ToString(), and both type properties hold the enum
        /// type. Attribute lookups give null or an empty list.
        /// </summary>
        private class EnumMemberDescriptor : IMemberDescriptor
        {
            public T GetCustomAttribute<T>(bool inherit) where T : Attribute
            {
                return null;
            }

            public IEnumerable<T> GetCustomAttributes<T>(bool inherit) where T : Attribute
            {
                return null;
            }

            public string MemberName { get; }
            public Type MemberType { get; }
            public Type ComponentType { get; }
            string IMemberDescriptor.Name => MemberName;
            Type IMemberDescriptor.Type => MemberType;
            IList<Attribute> IMemberDescriptor.Attributes => Array.Empty<Attribute>();

            public EnumMemberDescriptor(Enum @enum)
            {
                MemberName = @enum.ToString();
                MemberType = @enum.GetType();
                ComponentType = @enum.GetType();
            }
        }

        /// <summary>
        /// Maps each type to its public instance properties keyed by name. If two threads miss on
        /// the same type at once, both build a map and the last assignment wins, with equal
        /// contents.
        /// </summary>
        private readonly IDictionary<Type, Dictionary<string, PropertyInfo>> m_typesPropertiesDictionary = new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();

        /// <summary>
        /// Optional. When set and IsApplicable returns true for the object's type and member name,
        /// it replaces both the ds:this check and reflection property lookup.
        /// </summary>
        public IReferenceResolver ReferenceResolver { get; set; }

        /// <summary>
        /// Any exception inside a placeholder is caught and written into the output as "{message}",
        /// so one bad binding shows up in the printout instead of aborting the whole text. Example:
        /// "{Total format=0.00}" with Total = 12.5 gives chunks ["Total", "format=0.00"] and format
        /// "0.00", which produces "12.50".
        /// </summary>
        public string Resolve(string text, object dataContext, int? itemIndex)
        {
            var result = text.ResolveMacro('{', '}', macro =>
            {
                try
                {
                    string format = null;
                    // Splitting on spaces means neither the path nor the format text may contain a
                    // space. A format value may be wrapped in double quotes, which are trimmed.
                    string[] chunks = macro.Split(' ');
                    var propName = chunks.FirstOrDefault();
                    if (chunks.Length > 1)
                    {
                        var formatStr = chunks.FirstOrDefault(x => x.StartsWith("format="));
                        if (formatStr != null)
                            format = formatStr.Replace("format=", "").Trim('"');
                    }
                    object val = null;
                    // Only the exact text "ds:iterator" is matched here. The number is the 1-based
                    // item position that TemplateParser passes for collection copies; any other
                    // placeholder goes through the normal path lookup.
                    if (macro == "ds:iterator" && itemIndex.HasValue)
                    {
                        val = itemIndex;
                    }
                    else
                        val = GetPropertyValue(dataContext, propName);

                    return ConvertInput(val);

                    // The checks run in a fixed order: ValueWithFormat unwrapping, enumerable
                    // expansion, enum display name, bool, explicit format, then ToString. A
                    // ValueWithFormat's Format overwrites the captured format, including one taken
                    // from the format= option.
                    string ConvertInput(object sourceObject)
                    {
                        object finalObject = null;
                        if (sourceObject is ValueWithFormat valueWithFormat)
                        {
                            finalObject = valueWithFormat.Value;
                            format = valueWithFormat.Format;
                        }
                        else if (sourceObject is IEnumerable enumerable && sourceObject.GetType() != typeof(string))
                        {
                            // Strings are excluded because they are enumerable. Other sequences
                            // are rendered element by element through the same conversion, e.g. a
                            // list [1, 2] becomes "(1, 2)".
                            return "(" + string.Join(", ", enumerable.Cast<object>().Select(ConvertInput)) + ")";
                        }
                        else
                            finalObject = sourceObject;

                        if (finalObject?.GetType()?.IsEnum == true)
                        {
                            return UIMemberDescriptor.Create(new EnumMemberDescriptor((Enum)finalObject)).DisplayName;
                        }

                        if (finalObject is bool flag)
                            return flag ? Resources.Names.Yes : Resources.Names.No;

                        if (!String.IsNullOrEmpty(format))
                            return string.Format(CultureInfo.InvariantCulture, "{0:" + format + "}", finalObject ?? string.Empty);

                        // A null value yields an empty string, so unresolved names leave nothing
                        // in the printout.
                        return finalObject?.ToString() ?? string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    return "{" + ex.Message + "}";
                }
            });
            // Normalize runs on the whole result, including the literal text around placeholders,
            // not just the substituted values.
            result = Normalize(result);
            return result;
        }

        /// <summary>
        /// A path without a dot goes straight to ResolveReference. Otherwise each segment is
        /// resolved against the previous result. Dots are split everywhere, including inside
        /// brackets or parentheses, so "Price(1.5)" is split into "Price(1" and "5)".
        /// </summary>
        public object GetPropertyValue(object obj, string propertyPath)
        {
            object retVal = null;
            if (propertyPath.IndexOf(".") < 0)
            {
                retVal = ResolveReference(obj, propertyPath);
                return retVal;
            }

            var properties = propertyPath.Split('.').ToList();
            var currObj = obj;
            string prevProp = null;
            bool getIfNull = false;
            while (properties.Count > 0)
            {
                var parentProp = prevProp;
                // A trailing '?' on a segment lets its value be null. The rest of the path is then
                // skipped, and null is returned. The marker only covers the next segment: for
                // "A?.B.C" with A null, step B passes but step C throws "Property B has null
                // value".
                getIfNull = parentProp?.EndsWith("?") ?? false;
                var prop = properties.First();
                prevProp = prop;
                properties.Remove(prop);

                if (currObj == null)
                {
                    // This also throws on the first segment when obj itself is null, with an empty
                    // property name in the message.
                    if (!getIfNull)
                    {
                        throw new Exception($"Property {parentProp} has null value");
                    }
                }
                else
                {
                    // The '?' is trimmed only here. A single-segment path keeps it and is looked
                    // up with the '?' included.
                    retVal = ResolveReference(currObj, prop.TrimEnd('?'));
                    currObj = retVal;
                }
            }

            return retVal;
        }

        private Dictionary<string, PropertyInfo> GetPropertiesForType(Type type)
        {
            //иначе вызывает исключение, если нет кюча в словаре
            Dictionary<string, PropertyInfo> retValue;
            if (m_typesPropertiesDictionary.TryGetValue(type, out retValue))
                return retValue;
            // Builds and caches the map on first request, including an empty map. ToDictionary
            // throws ArgumentException if two public properties share a name, for example
            // overloaded indexers both called Item. TryGetProperty then turns that into false.
            return m_typesPropertiesDictionary[type] = type.GetProperties(BindingFlags.Instance |
                                                                          BindingFlags.Public)
                .ToDictionary(x => x.Name, x => x);
        }

        /// <summary>
        /// The match is exact and case-sensitive on the property name.
        /// </summary>
        private PropertyInfo GetProperty(Type type, string name)
        {
            if (GetPropertiesForType(type).TryGetValue(name, out PropertyInfo p))
                return p;

            throw new InvalidOperationException($"Invalid property name {name} for type {type.Name}");
        }

        /// <summary>
        /// Every exception from the lookup becomes false, so an unknown name resolves to a null
        /// value rather than an error.
        /// </summary>
        private bool TryGetProperty(Type type, string name, out PropertyInfo propertyInfo)
        {
            propertyInfo = null;
            try
            {
                propertyInfo = GetProperty(type, name);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads one path segment from obj. The name may carry bracket indexers ("Lines[2]",
        /// "Map['key']") or one method call ("Sum(1,'a')"); these two forms are exclusive, and
        /// brackets win when both appear. A method call returns the method's result at once.
        /// Otherwise the bare name is resolved, and any bracket arguments are applied to its value
        /// afterward.
        /// </summary>
        private object ResolveReference(object obj, string refProperty)
        {
            object value = null;
            IList<object> parameters = new List<object>();
            if (refProperty.Contains("["))
            {
                // Each [..] group becomes one argument: a quoted text stays a string, and anything
                // else must parse as a double in the current culture. The group is then removed,
                // so "Lines[2]" leaves the name "Lines" with arguments [2.0].
                foreach (Match m in Regex.Matches(refProperty, @"\[.*?\]"))
                {
                    var param = m.Value.Replace("[", "").Replace("]", "");
                    if (param.StartsWith("\"") && param.EndsWith("\"") || param.StartsWith("'") && param.EndsWith("'"))
                    {
                        parameters.Add(param.Trim('"').Trim('\''));
                    }
                    else
                    {
                        if (double.TryParse(param, out double index))
                        {
                            parameters.Add(index);
                        }
                        else
                        {
                            throw new NotSupportedException("Wydruki wspierają jedynie indeksy tekstowe i liczbowe");
                        }
                    }
                    refProperty = refProperty.Replace(m.Value, "");
                }
            }
            else if (refProperty.Contains("("))
            {
                var methodInfaceRegex = Regex.Matches(refProperty, @"\(.*?\)");
                // Only one parenthesised group is allowed. A second one throws an
                // InvalidOperationException with no message.
                if (methodInfaceRegex.Count > 1)
                {
                    throw new InvalidOperationException();
                }
                if (methodInfaceRegex.Count > 0)
                {
                    var paramsString = methodInfaceRegex[0].Value.Replace("(", "").Replace(")", "");
                    if (!String.IsNullOrEmpty(paramsString))
                    {
                        // Arguments are split on ',' without trimming, so a space after a comma
                        // stays part of the next argument. Unquoted arguments are tried as double,
                        // then bool, then DateTime.
                        var inputParams = paramsString.Split(',');

                        foreach (var param in inputParams)
                        {
                            if (param.StartsWith("\"") && param.EndsWith("\"") || param.StartsWith("'") && param.EndsWith("'"))
                            {
                                parameters.Add(param.Trim('"').Trim('\''));
                            }
                            else
                            {
                                if (DataHelper.TryParse(param, out double doubleValue))
                                    parameters.Add(doubleValue);
                                else if (DataHelper.TryParse(param, out Boolean boolValue))
                                    parameters.Add(boolValue);
                                else if (DataHelper.TryParse(param, out DateTime dateValue))
                                    parameters.Add(dateValue);
                                else
                                    throw new NotSupportedException("Wydruki wspierają jedynie parametry typów prostych");
                            }
                        }
                    }
                    //usuwamy sparamienty funkcji, aby dalej rozumieć o jakiej metodzie chodziło
                    refProperty = refProperty.Replace(methodInfaceRegex[0].Value, "");

                    // Candidates are public instance methods with exactly this name, tried in
                    // reflection order. The first whose parameter count matches and whose every
                    // argument is assignable or convertible is invoked. Converted values replace
                    // the originals in the parameters list.
                    var methodInfos = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == refProperty);
                    var paramsIt = 0;
                    bool needContinue = true;
                    foreach (var method in methodInfos)
                    {
                        var methodParams = method.GetParameters();
                        if (methodParams.Length == parameters.Count)
                        {
                            needContinue = true;
                            paramsIt = 0;
                            //próbujemy przekonwertować wszystkie wartości do typów, które przyjmuje metoda lub rzutujemy jej typy do obiektów tych typów
                            //skąd wiemy czy dana metoda nie jest jakąś przeciążoną inną metodą? to kolejność ma tu znaczenie
                            foreach (var methodParam in methodParams)
                            {
                                object tempValue = null;
                                if (methodParam.ParameterType.IsAssignableFrom(parameters[paramsIt].GetType()) || DataHelper.TryChangeType(parameters[paramsIt], methodParam.ParameterType, out tempValue))
                                    parameters[paramsIt] = tempValue ?? parameters[paramsIt];
                                else
                                {
                                    needContinue = false;
                                    break;
                                }
                                paramsIt++;
                            }
                            if (needContinue)
                                return method.Invoke(obj, parameters.ToArray());
                        }
                    }
                    // Reached when no candidate accepts the arguments. The message lists the
                    // arguments that were tried.
                    throw new InvalidOperationException($"Nie znaleziono metody {refProperty}({string.Join(", ", parameters.ToArray())})");
                }
            }
            var refResolved = ReferenceResolver?.IsApplicable(obj.GetType(), refProperty) == true;
            if (refResolved)
                value = ReferenceResolver.Resolve(obj, refProperty);
            else
            {
                Type objType = obj.GetType();

                // "ds:this" returns the current object itself, which lets a collection item that
                // is a plain value, such as a string, be printed directly.
                if (refProperty == "ds:this")
                {
                    value = obj;
                }
                else if (TryGetProperty(objType, refProperty, out PropertyInfo propertyInfo))
                {
                    // An unknown property name falls through with value still null, so it prints
                    // as empty text.
                    value = propertyInfo.GetValue(obj, null);
                }
            }

            // Parameters are non-empty here only from bracket indexers, because the method branch
            // has already returned or thrown. A null value with indexers returns null without an
            // error.
            if (value != null && parameters.Any())
            {
                // For a sequence with one index convertible to int, the element at that position
                // is returned, or null when it is out of range. With "Lines[2]" and three lines,
                // this gives the third line.
                if (value is IEnumerable && parameters.Count == 1 && DataHelper.TryChangeType<int>(parameters[0], out int index))
                {
                    return (value as IEnumerable).Cast<object>().ElementAtOrDefault(index);
                }

                // Otherwise the value's indexer properties with the same number of parameters are
                // tried in reflection order. Arguments are converted the same way as for methods.
                var properties = value.GetType().GetProperties();
                var needContinue = false;
                foreach (var property in properties)
                {
                    var propertyParams = property.GetIndexParameters();
                    if (propertyParams == null || !propertyParams.Any() || propertyParams.Length != parameters.Count) continue;
                    var paramsIt = 0;
                    needContinue = true;
                    foreach (var propertyParam in propertyParams)
                    {
                        object tempValue = null;
                        if (propertyParam.ParameterType.IsAssignableFrom(parameters[paramsIt].GetType()) || DataHelper.TryChangeType(parameters[paramsIt], propertyParam.ParameterType, out tempValue))
                            parameters[paramsIt] = tempValue ?? parameters[paramsIt];
                        else
                        {
                            needContinue = false;
                            break;
                        }
                        paramsIt++;
                    }
                    if (needContinue)
                        return property.GetValue(value, parameters.ToArray());
                }

                // The message names each argument's runtime type, e.g. "Map[String]".
                throw new InvalidOperationException($"Nie znaleziono właściwości {refProperty}{string.Join("", parameters.Select(x => $"[{x.GetType().Name}]").ToArray())}");
            }

            return value;
        }

        private string Normalize(string text)
        {
            // The whole text is passed through TextUtils.RemoveDiacritics before it is returned.
            text = TextUtils.RemoveDiacritics(text);
            return text;
        }
    }
}
