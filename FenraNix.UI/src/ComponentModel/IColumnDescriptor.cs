using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;

namespace FenraNix.UI.ComponentModel
{
    public interface IColumnDescriptor
    {
        /// <summary>
        /// Gets the type of the column value without considering null values.
        /// Null values are filtered by the atribute <see cref="GenerateColumnsIfNullAttribute"/>
        /// </summary>
        Type Type { get; }
        /// <summary>
        /// Gets a the name of the column.
        /// </summary>
        /// <value>
        /// Column name.
        /// </value>
        string Name { get; }
        UIColumnDisplayType DisplayType { get; }

        /// <summary>
        /// Gets all attributes associated with the column.
        /// </summary>
        /// <returns>
        /// All attributes associated with the column.
        /// </returns>
        IList<Attribute> Attributes { get; }
        /// <summary>
        /// null - not remote
        /// </summary>
        IRemoteColumnDescriptor Remote { get; }
        /// <summary>
        /// Return <c>NULL</c> on <switch>No support for custom columns</switch> or when there was no attribute in type
        /// </summary>
        ICustomItemTypeColumnsDescriptorProvider CustomColumnProvider { get; }

        void PrepareContext(DataSourceContext context);
        bool CanUse(DataSourceContext context);
        bool CanWrite(DataSourceContext context, object component);

        /// <summary>
        /// Gets the current value of the property on a component.
        /// </summary>
        /// <param name="component">The component whose value should be returned.</param>
        /// <returns>
        /// The value of a property for a given component.
        /// </returns>
        object GetValue(DataSourceContext context, object component);

        /// <summary>
        /// Sets the value of the component to a different value.
        /// </summary>
        /// <param name="component">The component for which to set the value.</param>
        /// <param name="value">The new value.</param>
        void SetValue(DataSourceContext context, object component, object value);


        void FillCell(DataSourceContext context, UICell cell);
    }
}
