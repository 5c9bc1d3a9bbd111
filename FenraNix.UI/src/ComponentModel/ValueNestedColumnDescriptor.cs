/*
 * Chains two descriptors: Parent reads an object from the row's component, optionally mapped
 * through Parent.Remote, and Current reads or writes on that object. Type, display type,
 * attributes, remote part and custom provider all come from Current, and only the name is
 * separate. Context preparation and usability checks go to both. When the parent value is null,
 * reads return null, writes do nothing and CanWrite is false.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;

namespace FenraNix.UI.ComponentModel
{
    internal class ValueNestedColumnDescriptor : INestedColumnDescriptor
    {
        public IColumnDescriptor Parent { get; }
        public IColumnDescriptor Current { get; }
        public string Name { get; }
        public Type Type => Current.Type;

        public UIColumnDisplayType DisplayType => Current.DisplayType;
        public IList<Attribute> Attributes => Current.Attributes;
        public IRemoteColumnDescriptor Remote => Current.Remote;
        public ICustomItemTypeColumnsDescriptorProvider CustomColumnProvider => Current.CustomColumnProvider;

        public ValueNestedColumnDescriptor(string name, IColumnDescriptor parent, IColumnDescriptor current)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentException("Value cannot be null or empty.", nameof(name));

            Name = name;
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            Current = current ?? throw new ArgumentNullException(nameof(current));
        }

        public void PrepareContext(DataSourceContext context)
        {
            Parent.PrepareContext(context);
            Current.PrepareContext(context);
        }
        public bool CanUse(DataSourceContext context)
        {
            return Parent.CanUse(context) && Current.CanUse(context);
        }
        /// <summary>
        /// Evaluates the parent value first, so checking writability costs a read.
        /// </summary>
        public bool CanWrite(DataSourceContext context, object component)
        {
            var parentComponent = GetParent(context, component);
            return parentComponent != null && Current.CanWrite(context, parentComponent);
        }

        public object GetValue(DataSourceContext context, object component)
        {
            var parentComponent = GetParent(context, component);
            return parentComponent != null
                ? Current.GetValue(context, parentComponent)
                : null;
        }
        public void SetValue(DataSourceContext context, object component, object value)
        {
            var parentComponent = GetParent(context, component);
            if (parentComponent == null)
                return;

            Current.SetValue(context, parentComponent, value);
        }
        /// <summary>
        /// cell.Component is replaced by the parent object, possibly null, before Current fills the
        /// cell, so Current sees its own kind of component. The row component is not restored.
        /// </summary>
        public void FillCell(DataSourceContext context, UICell cell)
        {
            cell.Component = GetParent(context, cell.Component);
            Current.FillCell(context, cell);
        }

        private object GetParent(DataSourceContext context, object component)
        {
            var parentComponent = Parent.GetValue(context, component);
            if (parentComponent is null)
                return null;

            // With a Remote part, the raw parent value is first mapped by
            // GetNestedColumnComponent; otherwise it is used directly.
            return Parent.Remote != null
                ? Parent.Remote.GetNestedColumnComponent(context, parentComponent)
                : parentComponent;
        }
    }
}
