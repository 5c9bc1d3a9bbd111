/*
 * Describes one grid column: its name, type, getter and setter come from a property descriptor,
 * and optional predicates decide usability, writability and readability per component. Cell
 * filling is a single multicast delegate. AddFillCellConst, AddFillCellBinding and
 * AddCaptionFormat all append to it through AddFillCell. FillCell runs it only for readable
 * components. GetValue and SetValue skip null components.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Components.Styles;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>
    /// Builder to use in <see cref="ComponentTypeColumnsDescriptorBuilder"/> and <see cref="TypeColumnVisibilityBuilder"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ColumnDescriptorBuilder : IColumnDescriptor
    {
        public string Name { get; set; }
        public Type Type { get; set; }
        public UIColumnDisplayType DisplayType { get; set; }
        public Func<object, object> Getter { get; set; }
        public Action<object, object> Setter { get; set; }

        public Func<DataSourceContext, bool> CanUse { get; set; }
        public Func<object, bool> CanWrite { get; set; }
        public Func<object, bool> CanRead { get; set; }
        public Func<object, IGridCellStyle> Style { get; set; }
        public Func<object, object> Image { get; set; }
        public Func<object, object> Link { get; set; }

        public IRemoteColumnDescriptor Remote { get; set; }
        /// <summary>
        /// Stays null until the first AddFillCell call; until then FillCell leaves readable cells
        /// untouched.
        /// </summary>
        private Action<UICell> FillCellAction { get; set; }

        public IList<Attribute> Attributes { get; }
        public ICustomItemTypeColumnsDescriptorProvider CustomColumnProvider { get; set; }

        public ColumnDescriptorBuilder(IPropertyDescriptor property)
        {
            Name = property.Name;
            Type = property.Type;
            Getter = property.Getter;
            Setter = property.Setter;
            Attributes = property.Attributes;
        }

        /// <summary>
        /// Returns this same instance rather than a copy, so the configured builder itself acts as
        /// the finished descriptor.
        /// </summary>
        public ColumnDescriptorBuilder Create() => this;
        void IColumnDescriptor.PrepareContext(DataSourceContext context) { }
        /// <summary>
        /// With no CanUse predicate the column counts as usable in every context.
        /// </summary>
        bool IColumnDescriptor.CanUse(DataSourceContext context) => CanUse?.Invoke(context) ?? true;
        /// <summary>
        /// Needs a setter, a non-null component, passing CanWrite and CanRead predicates when they
        /// are set, and a string or value-type column; a List&lt;int&gt; column is never writable,
        /// even with a setter.
        /// </summary>
        bool IColumnDescriptor.CanWrite(DataSourceContext context, object component) => Setter is not null && component is not null && (CanWrite is null || CanWrite(component)) && (CanRead is null || CanRead(component)) && (Type == typeof(string) || Type.IsValueType);

        public object GetValue(DataSourceContext context, object component) => component is not null ? Getter.Invoke(component) : null;
        public void SetValue(DataSourceContext context, object component, object value)
        {
            if (component is not null)
                Setter.Invoke(component, value);
        }

        public void FillCell(DataSourceContext context, UICell cell)
        {
            // Unreadable components get a null value and a light background, and none of the added
            // fill actions run for them.
            if (CanRead is not null && !CanRead(cell.Component))
            {
                cell.Value = null;
                cell.BackgroundColor = UIColors.Light;
            }
            else
                FillCellAction?.Invoke(cell);
        }

        public void AddFillCellConst(Action<UICell> fillCell)
        {
            if (fillCell is null)
                throw new ArgumentNullException(nameof(fillCell));

            AddFillCell(fillCell);
        }
        public void AddFillCellBinding<TValue>(Action<UICell, TValue> fillCell, IPropertyDescriptor property)
        {
            if (fillCell is null)
                throw new ArgumentNullException(nameof(fillCell));
            if (property is null)
                throw new ArgumentNullException(nameof(property));

            AddFillCell(c =>
            {
                // Reads through the given property rather than this column's Getter, so a cell can
                // be styled from another member; if conversion to TValue fails, the action is
                // skipped for that cell.
                var value = property.Getter(c.Component);
                if (c.Row.Context.TypeConverter.TryChangeType<TValue>(value, out var convertedValue))
                    fillCell(c, convertedValue);
            });
        }
        internal void AddFillCell(Action<UICell> fillCell)
        {
            if (fillCell is null)
                throw new ArgumentNullException(nameof(fillCell));

            // Delegate.Combine appends, so actions run in the order they were added; combining
            // with a null FillCellAction just yields fillCell.
            FillCellAction = (Action<UICell>)Delegate.Combine(FillCellAction, fillCell);
        }
        public void AddCaptionFormat(string format)
        {
            AddFillCell(c =>
            {
                // A format containing a brace is a composite string applied with the current
                // culture, such as "{0:N2} kg". Otherwise IFormattable values get it as a
                // specifier, so "N2" on 3.5 gives "3.50" in an English culture. Everything else
                // falls back to ToString.
                if (string.IsNullOrEmpty(format))
                    c.Caption = c.Value?.ToString();
                else if (format.Contains("{"))
                    c.Caption = string.Format(System.Globalization.CultureInfo.CurrentCulture, format, c.Value);
                else if (c.Value is IFormattable f)
                    c.Caption = f.ToString(format, null);
                else
                    c.Caption = c.Value?.ToString();
            });
        }

        public override string ToString() => Name;
    }
}
