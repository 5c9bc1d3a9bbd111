/*
 * Builds list columns from a data source's property descriptors. Only properties carrying a
 * list-column attribute are used, ordered by their explicit order (an order of -1 sorts last) and
 * then by display name. Each property becomes a ListColumn whose width, alignment, display format,
 * write predicate, image provider and link provider come from its attributes and its underlying
 * type. The private helpers supply default widths and formats, and the nested image factory either
 * passes values through or looks up per-enum-value icons, caching them. When no property
 * qualifies, a single ToString column is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Controls.Lists;
using FenraNix.UI.Drawing;

namespace FenraNix.Utils
{
    internal static class DataSourceHelperDeprecated
    {
        public static IList<ListColumn> CreateColumnsFromDataSource(object dataSource)
        {
            var providerType = TypeDescriptorProvider.Default.CreateFromDataSource(dataSource);

            // Properties
            var properties = providerType.Properties
                .Select(i => new
                {
                    Property = i,
                    Layout = i.GetAttribute<UIListColumnAttribute>(),
                    Access = i.GetAttribute<UIAccessAttribute>(),
                    Description = UIMemberDisplayDescriptorProvider.GetDescriptor(i)
                })
                .Where(p => p.Layout != null)
                .OrderBy(p => p.Layout.Order == -1 ? int.MaxValue : p.Layout.Order)
                .ThenBy(p => p.Description.DisplayName)
                .ToList();

            // Create columns
            var columns = new List<ListColumn>();
            // Counts only visible columns, so VisibleIndex stays consecutive while hidden columns
            // get -1; for visible, hidden, visible the indexes are 0, -1, 1.
            var visiblityIndex = 0;
            foreach (var info in properties)
            {
                // Unwraps Nullable so that an int? property is treated like int for image,
                // alignment and width decisions, while ColumnType keeps the declared type.
                var propertyType = Nullable.GetUnderlyingType(info.Property.Type) ?? info.Property.Type;

                // Column
                var column = new ListColumn
                {
                    Descriptor = info.Property,
                    Name = info.Property.Name,
                    FieldName = info.Property.Name,
                    ColumnType = info.Property.Type,
                    Caption = info.Description.DisplayName,
                    Fixed = info.Layout.Fixed,
                    GroupIndex = info.Layout.GroupIndex,
                    Visible = !info.Layout.Hidden,
                    VisibleIndex = info.Layout.Hidden ? -1 : visiblityIndex++,
                    Editable = info.Property.Setter != null,
                    UseInSearch = info.Layout.UseInSearch,
                    Attributes = info.Property.GetAttributes<Attribute>().ToList()
                };

                // Access
                string writePropertyName = null;
                object writePropertyValue = null;
                // Three cases apply here. A missing access attribute or a null CanWriteProperty
                // falls back to the convention name "<Property>CanWrite". An empty string turns
                // off the predicate. A non-empty name is used together with CanWriteValue.
                if (info.Access?.CanWriteProperty != null)
                {
                    if (!String.IsNullOrEmpty(info.Access.CanWriteProperty))
                    {
                        writePropertyName = info.Access.CanWriteProperty;
                        writePropertyValue = info.Access.CanWriteValue;
                    }
                }
                else
                    writePropertyName = info.Property.Name + "CanWrite";

                // If the named property does not exist on the source type, CanWrite is simply left
                // unset and no error is raised.
                if (writePropertyName != null)
                {
                    var property = providerType.Properties.FirstOrDefault(x => x.Name == writePropertyName);
                    if (property != null)
                    {
                        var getter = property.Getter;
                        // A null or true expected value means the getter must return boolean true.
                        // Any other value is compared with Equals; for example, CanWriteValue
                        // "Draft" makes the row writable only while the getter returns "Draft".
                        if (writePropertyValue != null && !writePropertyValue.Equals(true))
                            column.CanWrite = x => Equals(getter(x), writePropertyValue);
                        else
                            column.CanWrite = x => getter(x) is bool canWrite && canWrite;
                    }
                }

                // Custom providers
                if (info.Layout.ColumnType != UIListColumnType.Text)
                    column.CustomImageProvider = ImageProvider.CreateImageProvider(propertyType);
                // The link property is looked up by name. An unknown name silently leaves the
                // column without a link provider.
                if (info.Layout.LinkProperty != null)
                {
                    var property = providerType.Properties.FirstOrDefault(i => i.Name == info.Layout.LinkProperty);
                    if (property != null)
                        column.CustomLinkProvider = new LinkProvider(property);
                }

                // Properties
                var columnWidth = GetDefaultColumnWidth(info.Property, info.Layout);
                // Icon columns get a fixed, non-autosized width. The width computed just above is
                // still applied, and for icons it is at least 25.
                if (info.Layout.ColumnType == UIListColumnType.Icon)
                {
                    column.IsIconOnly = true;
                    column.AutoSize = false;
                    column.MinimumWidth = 25;
                }
                else
                {
                    // An Auto column becomes icon-only only when an image provider was found for
                    // its type; otherwise it renders as text.
                    column.IsIconOnly = info.Layout.ColumnType == UIListColumnType.Auto && column.CustomImageProvider != null;
                    column.AutoSize = info.Layout.AutoSize;
                    column.MinimumWidth = 25;
                }
                column.Width = columnWidth;

                // Alignment
                if (info.Layout.HasAlignment)
                    column.HorizontalAlignment = info.Layout.Alignment;
                else
                {
                    // Because && binds tighter than ||, TimeSpan is right-aligned on its own, and
                    // enums are excluded only from the numeric test. Other types keep the column's
                    // default alignment.
                    if (!propertyType.IsEnum && propertyType.IsNumericType() || propertyType == typeof(TimeSpan))
                        column.HorizontalAlignment = UIAlignment.Right;
                    else if (propertyType == typeof(DateTime))
                        column.HorizontalAlignment = UIAlignment.Center;
                }

                // Format
                column.DisplayFormat = info.Layout.Format ?? GetDefaultFormat(info.Property);

                columns.Add(column);
            }

            // If no columns added - add property ToString
            if (columns.Count == 0)
                columns.Add(new ListColumn
                {
                    Descriptor = ReflectionMemberDescriptor.CreateToStringProperty(),
                    FieldName = String.Empty,
                    Editable = false,
                    Attributes = new List<Attribute>()
                });

            return columns;
        }

        /// <summary>
        /// An explicit Size wins only when it is at least 25; smaller sizes are ignored except that
        /// Icon columns then get 25. For example, Size 10 on a decimal property falls through to
        /// 105. Strings and other unlisted types get 200.
        /// </summary>
        private static int GetDefaultColumnWidth(IPropertyDescriptor property, UIListColumnAttribute layout)
        {
            if (layout != null)
            {
                if (layout.Size >= 25)
                    return layout.Size;
                if (layout.ColumnType == UIListColumnType.Icon)
                    return 25; // min size
            }

            var propertyType = Nullable.GetUnderlyingType(property.Type) ?? property.Type;
            if (propertyType.IsEnum)
                return 120;
            if (propertyType == typeof(bool))
                return 30;
            if (propertyType.IsNumericType())
                return propertyType.IsFloatNumericType() ? 105 : 55;

            if (propertyType == typeof(TimeSpan))
                return 80;

            if (propertyType == typeof(DateTime))
            {
                // Without a date attribute the full DateTime kind applies, giving 110.
                var dateType = property.GetAttribute<UIDateTimeAttribute>()?.DateTimeType ?? UIDateTimeType.DateTime;
                switch (dateType)
                {
                    case UIDateTimeType.Date:
                        return 80;
                    case UIDateTimeType.MonthYear:
                        return 70;
                    default:
                        return 110;
                }
            }

            return 200;
        }
        /// <summary>
        /// Integral numerics get "N0" and floating ones "N". A TimeSpan uses a custom pattern only
        /// when its attribute marks it as a time of day, and falls back to "g" otherwise. A null
        /// result means no default format for other types.
        /// </summary>
        private static string GetDefaultFormat(IPropertyDescriptor property)
        {
            var propertyType = Nullable.GetUnderlyingType(property.Type) ?? property.Type;
            if (propertyType.IsNumericType())
                return propertyType.IsFloatNumericType() ? "N" : "N0";

            if (propertyType == typeof(TimeSpan))
            {
                var attribute = property.GetAttribute<UITimeSpanAttribute>();
                var timeSpanType = attribute?.TimeSpanType ?? UITimeSpanType.TimeSpan;
                var precision = attribute?.Precision ?? UITimeSpanPrecision.Minute;

                if (timeSpanType == UITimeSpanType.Time)
                {
                    switch (precision)
                    {
                        case UITimeSpanPrecision.Millisecond:
                            // The backslashes escape the separators, which custom TimeSpan format
                            // strings require to appear as literals; with Millisecond precision
                            // 1:02:03.5 shows as 01:02:03.500.
                            return @"hh\:mm\:ss\.fff";
                        case UITimeSpanPrecision.Second:
                            return @"hh\:mm\:ss";
                        case UITimeSpanPrecision.Minute:
                            return @"hh\:mm";
                        case UITimeSpanPrecision.Hour:
                            return @"hh";
                        default:
                            return "g";
                    }
                }

                return "g";
            }

            if (propertyType == typeof(DateTime))
            {
                var attribute = property.GetAttribute<UIDateTimeAttribute>();
                var dateType = attribute?.DateTimeType ?? UIDateTimeType.DateTime;

                switch (dateType)
                {
                    case UIDateTimeType.MonthYear:
                        return "MM.yyyy";
                    case UIDateTimeType.Date:
                        return "d";
                    default:
                        return "g";
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves a row's link by reading the configured link property from that row object.
        /// </summary>
        private class LinkProvider : ILinkProvider
        {
            private readonly IPropertyDescriptor _descriptor;

            public LinkProvider(IPropertyDescriptor descriptor)
            {
                _descriptor = descriptor;
            }

            public object GetLink(object obj)
            {
                return _descriptor.Getter(obj);
            }
        }
        /// <summary>
        /// Chooses how a column gets images from its cell values, returning null when the type has
        /// no images.
        /// </summary>
        private static class ImageProvider
        {
            public static IImageProvider CreateImageProvider(Type propertyType)
            {
                // An enum marked with an icon-font resource passes its values through directly.
                // Otherwise the enum qualifies only if at least one member has an icon attribute,
                // and the first such member ends the scan.
                if (propertyType.IsEnum)
                {
                    var iconFontResourceAttribute = propertyType.GetCustomAttribute<UIIconFontResourceAttribute>();
                    if (iconFontResourceAttribute != null)
                        return DirectProvider.Instance;

                    // Validate
                    foreach (var value in Enum.GetValues(propertyType))
                    {
                        var name = Enum.GetName(propertyType, value);
                        var member = propertyType.GetMember(name);

                        var imageAttribute = member[0].GetCustomAttribute<UIIconAttribute>(false);
                        if (imageAttribute != null)
                            return new EnumImageProvider(propertyType);
                    }
                }
                else if (typeof(UIImageSource).IsAssignableFrom(propertyType) ||
                         propertyType == typeof(IconItem) ||
                         propertyType == typeof(IconInstance) ||
                         propertyType.Name == "Image" ||
                         propertyType.Name == "Bitmap")
                {
                    // Besides known image types, any type whose simple name is Image or Bitmap
                    // qualifies, whatever its namespace.
                    return DirectProvider.Instance;
                }

                return null;
            }

            private class DirectProvider : IImageProvider
            {
                /// <summary>
                /// Holds no state, so one shared instance serves every column.
                /// </summary>
                public static readonly DirectProvider Instance = new DirectProvider();

                public object GetImage(object value)
                {
                    return value;
                }
            }
            private class EnumImageProvider : IImageProvider
            {
                private readonly Type _enumType;
                /// <summary>
                /// Created on the first lookup and keyed by the enum's integer value.
                /// </summary>
                private Dictionary<int, object> _images;

                public EnumImageProvider(Type enumType)
                {
                    Guard.ArgumentIsEnumType(enumType, nameof(enumType));
                    _enumType = enumType;
                }

                public object GetImage(object value)
                {
                    // Values outside the enum's defined names, such as combined flags, return null
                    // and are not cached.
                    if (value == null || !Enum.IsDefined(_enumType, value))
                        return null;

                    object image;
                    if (_images != null && _images.TryGetValue(Convert.ToInt32(value), out image))
                        return image;

                    if (_images == null)
                        _images = new Dictionary<int, object>();

                    // The result is stored even when it is null; TryGetValue then succeeds for
                    // later calls, so the descriptor is queried once per value.
                    _images[Convert.ToInt32(value)] = image = UIMemberDisplayDescriptorProvider.GetDescriptorForEnumValue(value).GetImage();
                    return image;
                }
            }
        }
    }
}
