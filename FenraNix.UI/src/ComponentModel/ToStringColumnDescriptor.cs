/*
 * String column whose value is the component's own ToString result, or null for a null component.
 * It is never writable and carries no attributes, remote part or custom column provider. Setting a
 * value, preparing a context or filling a cell does nothing.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    internal class ToStringColumnDescriptor : IColumnDescriptor
    {
        public string Name => ColumnDescriptorHelper.ToStringColumnName;
        public Type Type => typeof(string);
        public UIColumnDisplayType DisplayType => UIColumnDisplayType.Default;
        public IList<Attribute> Attributes => Array.Empty<Attribute>();
        public IRemoteColumnDescriptor Remote => null;
        public ICustomItemTypeColumnsDescriptorProvider CustomColumnProvider => null;

        public void PrepareContext(DataSourceContext context)
        {
        }
        public bool CanUse(DataSourceContext context) => true;
        public bool CanWrite(DataSourceContext context, object component) => false;

        public object GetValue(DataSourceContext context, object component)
        {
            return component?.ToString();
        }
        public void SetValue(DataSourceContext context, object component, object value)
        {
            // Noop
        }
        public void FillCell(DataSourceContext context, UICell cell)
        {
            // Noop
        }
    }
}
