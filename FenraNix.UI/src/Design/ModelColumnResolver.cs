/*
 * Builds the column layout of a list view from a model descriptor. Resolve stores the root model,
 * caches the model type's public methods and starts a fresh builder. FillColumns then registers
 * every qualifying property with a factory delegate instead of a finished column. Each factory
 * later runs CreateColumn, which passes one ColumnDescriptorBuilder through the Fill steps in a
 * fixed order: later steps read what earlier ones set, such as DisplayType or Setter. The
 * factories read the _methods field when they run, so they see whatever the latest Resolve call
 * stored there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Descriptors;
using ELMEVEX.Reflection;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class ModelColumnResolver : ModelResolverBase
    {
        /// <summary>
        /// Descriptor from the latest Resolve call, exposed to the base class through the RootModel
        /// override.
        /// </summary>
        private UIModelDescriptor _rootModel;
        /// <summary>
        /// Public instance and static methods of the model type, gathered once per Resolve so
        /// FillColumnUse can search them for every column without reflecting again.
        /// </summary>
        private IList<MethodInfo> _methods;
        protected override UIModelDescriptor RootModel => _rootModel;
        /// <summary>
        /// Recreated on each Resolve and returned as the result, so one call's columns never mix
        /// with another's.
        /// </summary>
        protected TypeColumnsDescriptorBuilder Builder { get; private set; }

        public ModelColumnResolver(UIPlatform platform) : base(platform)
        {
        }

        /// <summary>
        /// The fields must be assigned before FillColumns, because it and the deferred column
        /// factories read them. OnResolved runs only after all columns are registered.
        /// </summary>
        public ITypeColumnsDescriptor Resolve(UIModelDescriptor descriptor)
        {
            _rootModel = descriptor;
            // The model is cast to IMemberDescriptor to reach its Type. Static methods are
            // included because FillColumnUse accepts only static CanUse methods.
            _methods = ((IMemberDescriptor)descriptor.Model).Type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            Builder = new TypeColumnsDescriptorBuilder();

            FillColumns();

            OnResolved();
            return Builder;
        }
        /// <summary>
        /// Registers one entry per property that passes IsUIColumn. Tuple and key-value models show
        /// all their properties, since their members carry no UI attributes. If nothing qualifies,
        /// a single ToString column is added, so the result is never empty.
        /// </summary>
        protected virtual void FillColumns()
        {
            var atLeastOneColumn = false;
            var forceAll = RootModel.ModelType.IsTuple() || RootModel.ModelType.IsKeyValueType();

            foreach (var property in RootModel.Properties)
            {
                if (IsUIColumn(property) | forceAll)
                {
                    var valueType = property.PropertyType;
                    var fieldName = property.Name;
                    var name = property.DisplayDescriptor.DisplayName;
                    var description = property.DisplayDescriptor.Description;
                    var attributes = property.MemberDescriptor.Attributes;

                    // Drops a trailing " ID" from the caption of resolver columns. Example: a
                    // property CustomerID with display name "Customer ID" and a
                    // UIColumnResolverAttribute is captioned "Customer". The length check
                    // guarantees at least one character remains.
                    if (name.Length > 3 && attributes.FirstOrDefault(x => x is UIColumnResolverAttribute) != null && fieldName.EndsWith("ID", StringComparison.OrdinalIgnoreCase) && name.EndsWith(" ID", StringComparison.OrdinalIgnoreCase))
                        name = name.Substring(0, name.Length - 3);

                    // CreateColumn is not called here; the builder receives a delegate that builds
                    // the column on demand. Each loop iteration captures its own property.
                    Builder.Add(valueType, fieldName, name, description, attributes, () => CreateColumn(property));
                    atLeastOneColumn = true;
                }
            }

            // Fallback column showing each element's ToString(). A synthetic property descriptor,
            // with a display name derived from "Element", lets it go through the same CreateColumn
            // steps as real properties.
            if (!atLeastOneColumn)
            {
                var toStringPropertyDescriptor = ReflectionMemberDescriptor.CreateToStringProperty();
                var toStringDisplayDescriptor = UIMemberDisplayDescriptorProvider.GetCustomDescriptor(toStringPropertyDescriptor, "Element");
                var toStringProperty = new UIModelPropertyDescriptor(RootModel, toStringPropertyDescriptor, toStringDisplayDescriptor);
                Builder.Add(typeof(string), "ToString()", toStringDisplayDescriptor.DisplayName, null, null, () => CreateColumn(toStringProperty));
            }
        }
        /// <summary>
        /// The order of these steps matters. FillColumnType must precede FillColumnIcon and
        /// FillColumnImage, which branch on DisplayType. FillColumnAccess and FillDisplay both
        /// depend on the builder's Setter, which FillDisplayAsNumeric may replace with a clamping
        /// wrapper.
        /// </summary>
        private IColumnDescriptor CreateColumn(UIModelPropertyDescriptor property)
        {
            var columnBuilder = new ColumnDescriptorBuilder(property.BindingDescriptor);

            FillColumnType(property, columnBuilder);
            FillNestedColumnProvider(property, columnBuilder);
            FillColumnUse(property, columnBuilder);
            FillColumnAccess(property, columnBuilder);
            FillColumnLink(property, columnBuilder);
            FillDisplay(property, columnBuilder);
            FillColumnIcon(property, columnBuilder);
            FillColumnImage(property, columnBuilder);
            FillColumnAlignment(property, columnBuilder);
            FillColumnStyle(property, columnBuilder);

            return columnBuilder.Create();
        }

        /// <summary>
        /// An explicit display type on UIListColumnAttribute wins. Otherwise the property type
        /// decides between Icon and Image, and any other type leaves DisplayType as the builder set
        /// it.
        /// </summary>
        protected virtual void FillColumnType(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            var listColumn = property.GetAttribute<UIListColumnAttribute>();
            if (listColumn != null && listColumn.HasDisplayType)
                column.DisplayType = listColumn.DisplayType;

            else
            {
                if (IsIconType(property.PropertyType))
                    column.DisplayType = UIColumnDisplayType.Icon;

                else if (IsImageType(property.PropertyType))
                    column.DisplayType = UIColumnDisplayType.Image;
            }
        }
        /// <summary>
        /// Supports two configurations. A resolver plus column type pair is wrapped into a provider
        /// and a delegate remote. Otherwise ready-made RemoteDescriptor and ColumnResolver objects
        /// are used, but only when both implement the expected interfaces. Initialize runs first
        /// because these properties are read right after it.
        /// </summary>
        protected virtual void FillNestedColumnProvider(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            var attribute = property.GetAttribute<UIColumnResolverAttribute>();
            if (attribute is null)
                return;

            attribute.Initialize();


            if (attribute.ComponentResolver != null && attribute.ColumnType != null)
            {
                column.CustomColumnProvider = new CustomTypeColumnsDescriptorProvider(Platform, attribute.ColumnType);
                column.Remote = new DelegateRemoteColumnDescriptor(attribute.ComponentResolver);
            }
            else if (attribute.RemoteDescriptor is IRemoteColumnDescriptor remote &&
                     attribute.ColumnResolver is ICustomItemTypeColumnsDescriptorProvider customProvider)
            {
                column.Remote = remote;
                column.CustomColumnProvider = customProvider;
            }
        }
        /// <summary>
        /// Looks for static bool methods named CanUse plus the property name, for example
        /// CanUsePrice for Price. With no such method, CanUse stays unset.
        /// </summary>
        protected virtual void FillColumnUse(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            var methodName = "CanUse" + property.Name;
            var methods = _methods.Where(x => x.IsStatic && x.Name == methodName && x.ReturnType == typeof(bool)).ToList();
            if (methods.Count == 0)
                return;

            // Each parameter is filled by type: the context Owner if it is non-null and fits, else
            // the DataSource. A method with any parameter matching neither is skipped. A
            // parameterless method is invoked with an empty argument array.
            column.CanUse = dataSourceContext =>
            {
                var hasResult = false;
                foreach (var use in methods)
                {
                    var parameters = use.GetParameters();
                    var parameterObjects = new object[parameters.Length];
                    var canInvoke = true;
                    for (var i = 0; i < parameters.Length; i++)
                    {
                        var t = parameters[i].ParameterType;
                        if (dataSourceContext.Owner != null && t.IsInstanceOfType(dataSourceContext.Owner))
                            parameterObjects[i] = dataSourceContext.Owner;
                        else if (t.IsInstanceOfType(dataSourceContext.DataSource))
                            parameterObjects[i] = dataSourceContext.DataSource;
                        else
                            canInvoke = false;
                    }

                    if (!canInvoke)
                        continue;

                    var result = (bool)use.Invoke(null, parameterObjects);
                    // Any invoked method returning false makes the whole check false at once.
                    if (!result)
                        return false;

                    hasResult = true;
                }

                // True only if at least one method could be invoked and all invoked ones returned
                // true. If every overload was skipped, the result is false.
                return hasResult;
            };
        }
        /// <summary>
        /// Element-level and model-level access bindings are merged by CombineAccess. A null result
        /// leaves CanRead or CanWrite unset, meaning no restriction is added.
        /// </summary>
        protected virtual void FillColumnAccess(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            var (readBinding, writeBinding) = GetElementAccess(property);
            var (modelReadBinding, modelWriteBinding) = GetModelAccess();
            readBinding = CombineAccess(readBinding, modelReadBinding);
            writeBinding = CombineAccess(writeBinding, modelWriteBinding);

            if (readBinding != null)
            {
                if (readBinding.IsNever)
                    column.CanRead = _ => false;
                else
                {
                    var getter = readBinding.Member.Getter;
                    var value = readBinding.Value;
                    // A non-true binding value means the column is readable only while the member
                    // equals that value. For example, a value of false makes it readable only
                    // while the member is false. With no value or with true, the member itself
                    // must hold boolean true.
                    if (value != null && !value.Equals(true))
                        column.CanRead = c => Equals(getter(c), value);
                    else
                        column.CanRead = c => getter(c) is bool value && value;
                }
            }
            // CanWrite is set only when a setter exists, so read-only columns get no write check.
            if (writeBinding != null && column.Setter != null)
            {
                if (writeBinding.IsNever)
                    column.CanWrite = _ => false;
                else
                {
                    var getter = writeBinding.Member.Getter;
                    var value = writeBinding.Value;
                    // Same rule as for reading: compare with a specific value, or else require the
                    // member to be boolean true.
                    if (value != null && !value.Equals(true))
                        column.CanWrite = c => Equals(getter(c), value);
                    else
                        column.CanWrite = c => getter(c) is bool value && value;
                }
            }
        }
        /// <summary>
        /// Without link settings no cell step is added.
        /// </summary>
        protected virtual void FillColumnLink(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            var link = GetElementLink(property, false, true);
            if (link.IsEmpty)
                return;

            var value = link.Link;
            var member = link.LinkMember;
            var linkProvider = link.LinkProvider;

            column.AddFillCell(c =>
            {
                // Per-cell precedence: the link provider applied to the cell value, then the link
                // member read from the component, then the constant link. A null at each stage
                // falls through to the next.
                c.Link = linkProvider?.GetLink(c.Value) ?? member?.Getter(c.Component) ?? value;
            });
        }
        /// <summary>
        /// Font, text color and background are handled alike. A member binding overrides a
        /// constant, and a constant is applied only when it differs from the default, so unstyled
        /// columns add no cell steps.
        /// </summary>
        protected virtual void FillColumnStyle(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            var style = GetElementStyle(property);

            if (style.FontMember != null)
                column.AddFillCellBinding<UIFont>((c, v) => c.Font = v, style.FontMember);
            else if (!style.Font.IsDefault)
            {
                var font = style.Font;
                column.AddFillCellConst(x => x.Font = font);
            }

            if (style.ColorMember != null)
                column.AddFillCellBinding<UIColor>((c, v) => c.Color = v, style.ColorMember);
            else if (!style.Color.IsDefault)
            {
                var color = style.Color;
                column.AddFillCellConst(x => x.Color = color);
            }

            if (style.BackgroundColorMember != null)
                column.AddFillCellBinding<UIColor>((c, v) => c.BackgroundColor = v, style.BackgroundColorMember);
            else if (!style.BackgroundColor.IsDefault)
            {
                var color = style.BackgroundColor;
                column.AddFillCellConst(x => x.BackgroundColor = color);
            }
        }
        /// <summary>
        /// Horizontal and vertical alignment each come from a bound property if present, else from
        /// a fixed value. A null value adds nothing.
        /// </summary>
        protected virtual void FillColumnAlignment(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            var alignment = GetElementAlignment(property, true);

            if (alignment.HorizontalProperty != null)
                column.AddFillCellBinding<UIAlignment?>((c, v) => c.Alignment = v, alignment.HorizontalProperty);
            else if (alignment.Horizontal != null)
            {
                var value = alignment.Horizontal;
                column.AddFillCellConst(x => x.Alignment = value);
            }

            if (alignment.VerticalProperty != null)
                column.AddFillCellBinding<UIAlignment?>((c, v) => c.VerticalAlignment = v, alignment.VerticalProperty);
            else if (alignment.Vertical != null)
            {
                var value = alignment.Vertical;
                column.AddFillCellConst(x => x.VerticalAlignment = value);
            }
        }
        protected virtual void FillDisplay(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            // The text view type is applied only when it is not the default, so plain columns get
            // no extra cell step.
            var viewType = property.GetAttribute<UITextAttribute>()?.ViewType ?? UITextViewType.Default;
            if (viewType != default)
                column.AddFillCellConst(x => x.TextViewType = viewType);

            var columnAttribute = property.GetAttribute<UIListColumnAttribute>();
            // A format on UIListColumnAttribute overrides all type-based formatting below.
            if (columnAttribute != null && !string.IsNullOrEmpty(columnAttribute.Format))
                column.AddCaptionFormat(columnAttribute.Format);
        
            else
            {
                // An explicit data-type attribute picks the formatter. Without one, the property
                // type decides, with Nullable unwrapped so that int? is formatted like int.
                switch (property.GetAttribute<UIDataTypeAttribute>())
                {
                    case UINumericAttribute numericAttribute:
                        FillDisplayAsNumeric(property, column, numericAttribute);
                        break;
                    case UIDateTimeAttribute dateTimeAttribute:
                        FillDisplayAsDateTime(property, column, dateTimeAttribute);
                        break;
                    case UITimeSpanAttribute timeSpanAttribute:
                        FillDisplayAsTimeSpan(property, column, timeSpanAttribute);
                        break;
                    case UIDictionaryAttribute dictionaryAttribute:
                        FillDisplayAsDictionary(property, column, dictionaryAttribute);
                        break;

                    default:
                        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        if (type.IsNumericType())
                            FillDisplayAsNumeric(property, column, null);
                        else if (type.IsEnum)
                            FillDisplayAsDictionary(property, column, null);
                        else if (type == typeof(DateTime))
                            FillDisplayAsDateTime(property, column, null);
                        else if (type == typeof(TimeSpan))
                            FillDisplayAsTimeSpan(property, column, null);
                        else
                            column.AddCaptionFormat(null);
                        break;
                }
            }
        }
        /// <summary>
        /// Sets up the numeric caption and, when the column has a setter, clamping of written
        /// values to a minimum and maximum.
        /// </summary>
        protected virtual void FillDisplayAsNumeric(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column, UINumericAttribute attribute)
        {
            // Cell's display value
            {
                int? decimalPlaces = null;
                IPropertyDescriptor decimalPlacesMember = null;
                IPropertyDescriptor unitMember = null;
                object unit = null;
                IDisplayProvider unitDisplayProvider = null;

                if (attribute != null)
                {
                    unit = attribute.Unit;
                    // The unit property may be of any type, hence null as the expected type. The
                    // decimal-places property must be an int.
                    unitMember = CheckProperty(property, attribute.UnitProperty, null, attribute, nameof(UINumericAttribute.UnitProperty));
                    unitDisplayProvider = attribute.GetUnitDisplayProvider();

                    if (attribute.DecimalPlacesProperty != null)
                        decimalPlacesMember = CheckProperty(property, attribute.DecimalPlacesProperty, typeof(int), attribute, nameof(UINumericAttribute.DecimalPlacesProperty));
                    // A constant from the attribute is used only when no decimal-places property
                    // was resolved.
                    if (decimalPlacesMember == null && attribute.HasDecimalPlaces)
                        decimalPlaces = attribute.DecimalPlaces;
                }
                // Naming convention lookup through a suffixed related property, used only when the
                // attribute neither sets the value nor names a property. If the attribute names a
                // property that fails CheckProperty, no convention lookup follows.
                if (unit == null && unitMember == null && attribute?.UnitProperty == null)
                    unitMember = GetRelatedProperty(property, GetSuffixForNumericUnit(), false, typeof(string));
                if (decimalPlaces == null && decimalPlacesMember == null && attribute?.DecimalPlacesProperty == null)
                    decimalPlacesMember = GetRelatedProperty(property, GetSuffixForNumericDecimalPlaces(), false, typeof(int));

                column.AddFillCell(c =>
                {
                    // Per cell, an int from the decimal-places member wins over the constant. A
                    // unit read from the unit member replaces the constant unit, and the display
                    // provider then maps it to a name.
                    var places = decimalPlacesMember?.Getter(c.Component) is int d ? d : decimalPlaces;
                    object cellUnit = unit;
                    if (unitMember != null)
                        cellUnit = unitMember.Getter(c.Component)?.ToString();
                    if (unitDisplayProvider != null)
                        cellUnit = unitDisplayProvider.GetName(cellUnit);

                    c.Caption = ColumnDescriptorHelper.FormatNumeric(c.Value, places, cellUnit?.ToString());
                });
            }

            // Value validation
            var valueSetter = column.Setter;
            if (valueSetter != null)
            {
                var propertyType = property.PropertyType;
                decimal? minimum = null;
                IPropertyDescriptor minimumProperty = null;
                decimal? maximum = null;
                IPropertyDescriptor maximumProperty = null;

                if (attribute != null)
                {
                    minimum = DataHelper.TryChangeTypeDefault<decimal?>(attribute.Minimum);
                    minimumProperty = CheckProperty(property, attribute.MinimumProperty, propertyType, attribute, nameof(UINumericAttribute.MinimumProperty));

                    maximum = DataHelper.TryChangeTypeDefault<decimal?>(attribute.Maximum);
                    maximumProperty = CheckProperty(property, attribute.MaximumProperty, propertyType, attribute, nameof(UINumericAttribute.MaximumProperty));
                }

                // Minimum and maximum follow the same precedence as unit and decimal places:
                // attribute constant, then attribute-named property, then convention lookup.
                // Related properties must have the column's own type.
                if (minimum == null && minimumProperty == null && attribute?.MinimumProperty == null)
                    minimumProperty = GetRelatedProperty(property, GetSuffixForNumericMinimum(), false, propertyType);
                if (maximum == null && maximumProperty == null && attribute?.MaximumProperty == null)
                    maximumProperty = GetRelatedProperty(property, GetSuffixForNumericMaximum(), false, propertyType);

                if ((minimum != null || minimumProperty != null || maximum != null) || maximumProperty != null)
                {
                    // Clamps before storing. Example: minimum 0 and maximum 100, so 150 is stored
                    // as 100 and -5 as 0. The incoming value is compared as a decimal with 0m as
                    // the conversion fallback, and a replacement is converted back to the property
                    // type.
                    column.Setter = (c, value) =>
                    {
                        // Bound limits are read from the component given to the setter, so they
                        // can differ per row.
                        var min = minimumProperty != null ? DataHelper.TryChangeTypeDefault<decimal?>(minimumProperty.Getter(c)) : minimum;
                        if (min != null)
                        {
                            var val = DataHelper.TryChangeTypeDefault(value, 0m);
                            if (val < min)
                                value = DataHelper.ChangeType(min, propertyType);
                        }

                        var max = maximumProperty != null ? DataHelper.TryChangeTypeDefault<decimal?>(maximumProperty.Getter(c)) : maximum;
                        if (max != null)
                        {
                            var val = DataHelper.TryChangeTypeDefault(value, 0m);
                            if (val > max)
                                value = DataHelper.ChangeType(max, propertyType);
                        }

                        valueSetter(c, value);
                    };
                }
            }
        }
        protected virtual void FillDisplayAsDateTime(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column, UIDateTimeAttribute attribute)
        {
            var dtFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            // Patterns come from the current culture when the column is built, not on each cell.
            // Default combines the short date and short time patterns, Date uses the short date
            // only, and any other type uses the year-month pattern.
            var format = (attribute?.DateTimeType ?? UIDateTimeType.Default) switch
            {
                UIDateTimeType.Default => dtFormat.ShortDatePattern + " " + dtFormat.ShortTimePattern,
                UIDateTimeType.Date => dtFormat.ShortDatePattern,
                _ => dtFormat.YearMonthPattern,
            };
            column.AddCaptionFormat(format);
        }
        protected virtual void FillDisplayAsTimeSpan(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column, UITimeSpanAttribute attribute)
        {
            // Without an attribute, precision defaults to seconds and the value is shown as a
            // duration. Only an explicit TimeOfDay type switches the time-of-day flag on.
            var precision = attribute?.Precision ?? UITimeSpanPrecision.Seconds;
            var timeOfDay = attribute != null && attribute.TimeSpanType == UITimeSpanType.TimeOfDay;
            column.AddFillCell(c =>
            {
                // Non-TimeSpan values fall back to ToString, and a null value gives a null
                // caption.
                if (c.Value is TimeSpan ts)
                    c.Caption = ts.ToString(precision, timeOfDay);
                else
                    c.Caption = c.Value?.ToString();
            });
        }
        /// <summary>
        /// With a ValueMember, the item whose value member equals the cell value is looked up and
        /// its display member becomes the caption. With only a DisplayMember, the caption is read
        /// off the value itself. With neither, no cell step is added.
        /// </summary>
        protected virtual void FillDisplayAsDictionary(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column, UIDictionaryAttribute attribute)
        {
            if (attribute != null)
            {
                var dataSourceProperty = CheckProperty(property, attribute.DataSourceProperty, null, attribute, nameof(UIDictionaryAttribute.DataSourceProperty));
                var displayMember = attribute.DisplayMember;
                var valueMember = attribute.ValueMember;

                if (!string.IsNullOrEmpty(valueMember))
                {
                    column.AddFillCell(c =>
                    {
                        // A null cell value leaves the caption as it was.
                        if (c.Value == null)
                            return;

                        // The attribute's own data source is preferred, and it is fetched on every
                        // cell. The component's data source property is read only when that
                        // returns null.
                        var ds = attribute.GetDataSource();
                        if (ds == null)
                            ds = dataSourceProperty?.Getter(c.Component);

                        object item = null;
                        if (ds is IEnumerable e)
                            foreach (var x in e)
                                if (Equals(x.GetValue(valueMember), c.Value))
                                {
                                    item = x;
                                    break;
                                }

                        // A linear scan per cell. When no item matches, the caption becomes null.
                        c.Caption = item?.GetValue(displayMember)?.ToString();
                    });
                }
                else if (!string.IsNullOrEmpty(displayMember))
                {
                    column.AddFillCell(c =>
                    {
                        c.Caption = c.Value?.GetValue(displayMember)?.ToString();
                    });
                }
            }
            else if ((Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType).IsEnum)
            {
                // Enums without a dictionary attribute show the display name from their enum value
                // descriptor.
                column.AddFillCell(c =>
                {
                    if (c.Value is Enum v)
                        c.Caption = UIMemberDisplayDescriptorProvider.GetDescriptorForEnumValue(v).DisplayName;
                });
            }
        }
        /// <summary>
        /// Depends on DisplayType from FillColumnType. Icon columns show the value itself, and
        /// Default columns may add an icon beside the caption. Other display types get no icon.
        /// </summary>
        protected virtual void FillColumnIcon(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            if (column.DisplayType == UIColumnDisplayType.Icon)
            {
                column.AddFillCell(b =>
                {
                    // Enum values show the image of their display descriptor, unless the enum type
                    // carries UIIconFontResourceAttribute. In that case, as for non-enum values,
                    // the value is passed through as the icon.
                    if (b.Value is Enum && b.Value?.GetType().GetCustomAttribute<UIIconFontResourceAttribute>() == null)
                        b.Icon = UIMemberDisplayDescriptorProvider.GetDescriptorForEnumValue(b.Value).GetImage();
                    else
                        b.Icon = b.Value;
                });
            }
            else if (column.DisplayType == UIColumnDisplayType.Default)
            {
                var icon = GetElementIcon(property);
                // A bound icon member overrides a constant icon.
                if (icon?.IconMember != null)
                    column.AddFillCellBinding<object>((c, v) => c.Icon = v, icon.IconMember);

                else if (icon?.Icon != null)
                {
                    var value = icon.Icon;
                    column.AddFillCellConst(c => c.Icon = value);
                }
            }
        }
        protected virtual void FillColumnImage(UIModelPropertyDescriptor property, ColumnDescriptorBuilder column)
        {
            if (column.DisplayType != UIColumnDisplayType.Image)
                return;

            // The cell value itself is used as the image, with no conversion here.
            column.AddFillCell(b => b.Image = b.Value);
        }

        /// <summary>
        /// Decides whether a property becomes a column unless FillColumns forces all properties in.
        /// </summary>
        protected virtual bool IsUIColumn(UIModelPropertyDescriptor descriptor)
        {
            var attributes = descriptor.MemberDescriptor.Attributes;
            var atLeastOneFlag = false;

            // Collections never become columns, whatever attributes they carry.
            if (typeof(ICollection).IsAssignableFrom(descriptor.PropertyType) || descriptor.PropertyType.ContainsGenericDefinition(typeof(ICollection<>)))
                return false;

            // The first UISupportedOn that fails or UIBrowsable(false) rejects the property
            // immediately, even after other attributes have already set the flag.
            for (var i = 0; i < attributes.Count; i++)
                switch (attributes[i])
                {
                    case UISupportedOnAttribute supportedOn:
                        if (!IsSupportedOn(supportedOn))
                            return false;

                        atLeastOneFlag = true;
                        break;

                    case UIBrowsableAttribute browsable:
                        if (!browsable.Browsable)
                            return false;

                        atLeastOneFlag = true;
                        break;

                    case UIListColumnAttribute _:
                    case UIAttribute _:
                    case UIColumnResolverAttribute _:
                        atLeastOneFlag = true;
                        break;
                }

            // A property with no recognised attribute is excluded. For example, a plain property
            // without attributes yields false.
            return atLeastOneFlag;
        }
    }
}
