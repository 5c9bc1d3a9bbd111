/*
 * Turns a report's filter definitions from the API into editable arguments and builds a UI model
 * descriptor with one generated member per argument. The constructor prefers values saved in the
 * settings repository under this report's Key over the definition's defaults. The descriptor is
 * built once and cached. Each of its members reads and writes an argument's Value through
 * delegates, so editor changes land directly in Arguments. ReportViewArgument keeps the raw value
 * and converts it to the argument's .NET type on every read. ReportViewArgumentType maps a source
 * kind and type name to that type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.Reflection;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;
using ELMEVEX.Utils;
using Allaren.API.DTO;
using Allaren.API.DTO.Interfejsy.Raporty;
using TalteZa.Data;
using TalteZa.Helpers;
using TalteZa.Modules.Reports.Attributes;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using Allaren.Logic;

namespace TalteZa.Modules.Reports.ViewModels
{
    [UIController]
    public class ReportFilterVM : TreeRelationModel, IUICustomModelDescriptorProvider
    {
        private IUIModelDescriptor m_modelDescriptor = null;
        
        public string Key { get; }
        public ReportViewArgument[] Arguments { get; } 

        internal ReportFilterVM(int id, RaportMobilnyDefinicjaFiltrDTO[] arguments)
        {
            // For example, id 12 gives "Report12", the settings key for this report's saved
            // argument values.
            Key = "Report" + id;
            // With nothing saved, an empty dictionary makes every argument fall back to its
            // definition value.
            var cacheArgumentValues = UnitOfWork.Instance.SettingRepository.GetValue<IDictionary<string, string>>(Key) ?? new Dictionary<string, string>();
            // WartoscZrodlo is cast directly to ReportViewArgumentSource, so its numbers must
            // match the enum order Value, Dictionary, Record. Saved values are matched by Nazwa.
            // Arguments is null when no filter definitions are passed.
            Arguments = arguments?.Select(x => new ReportViewArgument(new ReportViewArgumentType((ReportViewArgumentSource)x.ArgumentTyp.WartoscZrodlo, x.ArgumentTyp.TypNazwa, x.ArgumentTyp.CzyKolekcja), 
                                                             x.Nazwa,
                                                             x.NazwaWyswietlana,
                                                             x.GrupaNazwaWyswietlana,
                                                             cacheArgumentValues.ContainsKey(x.Nazwa) ? cacheArgumentValues[x.Nazwa] : x.Wartosc,
                                                             x.Dane?.Select(y => new DisplayVM(y.Klucz, y.Wartosc)).ToList())).ToArray();
        }

        /// <summary>
        /// Later changes to the set of Arguments are not reflected once the descriptor exists.
        /// Values still flow through because the members read the argument objects.
        /// </summary>
        public IUIModelDescriptor CreateModelDescriptor() => m_modelDescriptor ?? (m_modelDescriptor = CreateModelDescriptorCore());

        public IUIModelDescriptor CreateModelDescriptorCore()
        {
            var builder = new UIModelDescriptorBuilder(GetType());

            // Groups keep the order in which they first appear. A null or empty group name falls
            // into the default "Podstawowe" group.
            foreach (var group in Arguments.GroupBy(x => x.GroupDisplayName))
            {
                string groupName = DataHelper.FirstNotNullOrEmpty(group.Key, "Podstawowe");
                // The layout row restarts at 0 in each group.
                int i = 0;
                foreach (var argument in group.OrderBy(x => Arguments.IndexOf(x))) //UWAGA: kolejność jest bardzo ważna
                {
                    List<Attribute> attributes = new List<Attribute> { new UIGroupAttribute(groupName), new UILayoutAttribute(i++, 0), new UILabelAttribute() { Text = argument.DisplayName } };
                    // Date range editors get fixed bounds from 1900 to 2050, and an infinity
                    // interval from 2000 to 2050.
                    if (argument.Type.NetType == typeof(DateTimeRange))
                    {
                        attributes.Add(new UIEditorSettingAttribute("Minimum", new DateTime(1900, 1, 1)));
                        attributes.Add(new UIEditorSettingAttribute("Maximum", new DateTime(2050, 1, 1)));
                        attributes.Add(new UIEditorSettingAttribute("InfinityInterval", new DateTimeInterval(new DateTime(2000, 1, 1), new DateTime(2050, 1, 1))));
                    }
                    // For record arguments, TypeName holds the report name that the lookup
                    // queries. Dictionary arguments use the choice list from the definition.
                    if (argument.Type.Source == ReportViewArgumentSource.Record)
                        attributes.Add(new UIReportRecordAttribute(argument.Type.TypeName, argument.Value));
                    else if (argument.Type.Source == ReportViewArgumentSource.Dictionary)
                        attributes.Add(new UIReportDictionaryAttribute(argument.Values, null));
                    // Each member gets a random name, so names cannot collide. Its type is
                    // NetType, which is an array type for collections. The getter and setter
                    // ignore their target and close over this argument.
                    DelegateDataMemberDescriptor descriptor = new DelegateDataMemberDescriptor(GetType(), argument.Type.NetType, "Control" + RandomHelper.NextIdentity(), x => argument.Value, (x, y) => { argument.Value = y; }, attributes.ToArray());
                    builder.Members.Add(descriptor);
                }
            }
            return builder.Create();
        }

        public override string ToString()
        {
            return "Filtry";
        }

        public class ReportViewArgument
        {
            public ReportViewArgumentType Type { get; }
            public string Name { get; }
            public string DisplayName { get; }
            public string GroupDisplayName { get; }
            private object _value;
            /// <summary>
            /// Value-source arguments of a value type with nothing set return a default instance,
            /// such as 0 for int, so editors do not receive null. Date ranges stay null.
            /// </summary>
            public object Value
            {
                get
                {
                    object value = ValueInner;
                    if (Type == null) return null;
                    if (value == null && Type.NetType.IsValueType && Type.Source == ReportViewArgumentSource.Value && Type.NetType != typeof(DateTimeRange) && Type.NetType != typeof(string))
                        return Activator.CreateInstance(Type.NetType);
                    return value;
                }
                set
                {
                    // The raw value is stored unconverted. Conversion happens on each read in
                    // ValueInner.
                    if (!object.Equals(_value, value))
                    {
                        _value = value;
                    }
                }
            }

            /// <summary>
            /// Converts the raw value to NetBaseType by the steps below. Values already of that
            /// type are returned as they are.
            /// </summary>
            private object ValueInner
            {
                get
                {
                    var type = Type;
                    if (type == null || _value == null) return null;
                    Type valueType = _value.GetType();
                    Type allarenBaseType = type.NetBaseType;
                    if (valueType == allarenBaseType) return _value;
                    // For a collection argument, an enumerable of the base type or of objects is
                    // returned unconverted. Anything else falls through to the final conversion.
                    if (type.IsCollection)
                    {
                        var genericIEnumerableType = typeof(IEnumerable<>).MakeGenericType(allarenBaseType);
                        if (genericIEnumerableType.IsAssignableFrom(valueType) || typeof(IEnumerable<object>).IsAssignableFrom(valueType))
                        {
                            return _value;
                        }
                    }
                    else
                    {
                        // A non-collection argument given an enumerable, other than a string,
                        // takes its first element converted. An empty enumerable reaches the final
                        // conversion.
                        if (valueType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(valueType))
                        {
                            var enumerator = ((IEnumerable)_value).GetEnumerator();
                            if (enumerator.MoveNext())
                                return enumerator.Current.TryChangeTypeDefault(allarenBaseType, null);
                        }
                        else if(allarenBaseType == typeof(DateTimeRange))
                        {
                            // The text is split on " - ", and the first and last parts are parsed
                            // as the start and end. Text without the separator gives both ends
                            // from the same part.
                            string[] parts = _value.ToString().Split(new[] { " - " }, StringSplitOptions.None);
                            return new DateTimeRange(parts[0].TryParseDefault<DateTime>(), parts[parts.Length - 1].TryParseDefault<DateTime>());
                        }
                    }
                    // Final attempt: convert the whole value to the base type, passing null as the
                    // fallback.
                    return _value.TryChangeTypeDefault(allarenBaseType, null);
                }
            }

            /// <summary>
            /// Gives the value as display text, or null when there is nothing to show.
            /// </summary>
            public string ValueText
            {
                get
                {
                    var type = Type;
                    if (type == null) return null;
                    object value = Value;
                    switch (type.Source)
                    {
                        // Lookup arguments list their keys joined by commas without spaces. For
                        // example, an array {3, 7} gives "3,7". A null value or an empty array
                        // gives null.
                        case ReportViewArgumentSource.Dictionary:
                        case ReportViewArgumentSource.Record:
                            List<object> items = new List<object>();
                            if (value is Array)
                            {
                                foreach (var item in (Array)value)
                                    items.Add(item);
                            }
                            else if (value != null) items.Add(value);
                            if (items.Count == 0) return null;
                            StringBuilder sb = new StringBuilder();
                            foreach (var item in items)
                            {
                                var text = item.ToStringDefault(null);
                                if (sb.Length > 0) sb.Append(",");
                                sb.Append(text);
                            }
                            return sb.ToString();
                    }
                    // Date ranges are written with the same " - " separator that ValueInner splits
                    // on, so the text can be read back.
                    if (type.NetBaseType == typeof(DateTimeRange) && value != null)
                    {
                        var interval = ((DateTimeRange)value).GetInterval();
                        return VendoDataHelper.ToDateString(interval.Start) + " - " + VendoDataHelper.ToDateString(interval.End);
                    }
                    if (value == null || (value is string && ((string)value).Length == 0))
                        return null;
                    return DataHelper.ToString(value);
                }
            }

            public IList<DisplayVM> Values { get; }

            public ReportViewArgument(ReportViewArgumentType type, string name, string displayName, string groupDisplayName, object value, IList<DisplayVM> values)
            {
                Guard.ArgumentNotNull(type, nameof(type));
                Type = type;
                Name = name;
                DisplayName = displayName;
                GroupDisplayName = groupDisplayName;
                // This goes through the Value setter. Values may be null when the definition has
                // no choice list.
                Value = value;
                Values = values;
            }
        }

        public class ReportViewArgumentType
        {
            public ReportViewArgumentSource Source { get; }
            public string TypeName { get; }
            public bool IsCollection { get; }
            /// <summary>
            /// Dictionary keys are strings and record keys are ints, whatever TypeName says. Only
            /// Value arguments resolve TypeName, and they do so on every access.
            /// </summary>
            public Type NetBaseType
            {
                get
                {
                    switch (Source)
                    {
                        case ReportViewArgumentSource.Dictionary:
                            return typeof(string);
                        case ReportViewArgumentSource.Record:
                            return typeof(int);
                        default:
                            return TypeHelper.GetType(TypeName, true);
                    }
                }
            }
            /// <summary>
            /// For example, a Record collection argument has type int[].
            /// </summary>
            public Type NetType
            {
                get
                {
                    var netBaseType = NetBaseType;
                    if (!IsCollection) return netBaseType;
                    return netBaseType.MakeArrayType();
                }
            }

            public ReportViewArgumentType(ReportViewArgumentSource source, string typeName, bool isCollection)
            {
                Guard.ArgumentNotNullOrEmpty(typeName, nameof(typeName));
                // Only Value types are resolved here. An unknown type throws, and a collection of
                // an enumerable other than string is rejected. TypeName is normalised to the
                // type's full name, while other sources keep TypeName as given.
                if (source == ReportViewArgumentSource.Value)
                {
                    var type = TypeHelper.GetType(typeName, true);
                    if (type == null)
                        throw new ArgumentException("Type not found.", nameof(typeName));
                    if (isCollection && type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type))
                        throw new ArgumentException("Collection of collections are not supported.", nameof(typeName));
                    typeName = type.FullName;
                }
                Source = source;
                TypeName = typeName;
                IsCollection = isCollection;
            }
        }

        public enum ReportViewArgumentSource
        {
            Value,
            Dictionary,
            Record
        }
    }
}
