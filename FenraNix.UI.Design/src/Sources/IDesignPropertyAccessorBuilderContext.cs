using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;

namespace FenraNix.UI.Design.Sources
{
    /// <summary>
    /// Provides context and configuration information for building property accessors.
    /// </summary>
    public interface IDesignPropertyAccessorBuilderContext
    {
        /// <summary>
        /// Gets the source of the property.
        /// </summary>
        internal DesignViewModelSource Source { get; }

        /// <summary>
        /// Gets the mapping of property names to their corresponding property definitions.
        /// </summary>
        internal Dictionary<string, DesignViewModelPropertyDefinition> PropertiesMap { get; }

        /// <summary>
        /// Gets the view model builder used to construct and configure models within the current context.
        /// </summary>
        internal DesignViewModelBuilder Model { get; }

        internal DesignViewModelPropertyDefinition Property { get; }

        /// <summary>
        /// Gets the builder used to accumulate and construct the state for the current data operation.
        /// </summary>
        DataStateBuilder StateBuilder { get; }

        /// <summary>
        /// Gets the type information for the current property.
        /// </summary>
        internal DesignViewModelTypeInfo? TypeInfo { get; }

        /// <summary>
        /// Gets the .NET type represented by this property.
        /// </summary>
        Type Type { get; }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        string PropertyName { get; }

        /// <summary>
        /// Gets a value indicating whether the property is read-only.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the current operation is intended for restoring the property default value.
        /// </summary>
        bool IsForDefaultValue { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the expression is an auto-cast expression.
        /// </summary>
        bool IsAutoCastExpression { get; }

        /// <summary>
        /// Gets the raw expression.
        /// </summary>
        string? Expression { get; }

        /// <summary>
        /// Gets or sets the function used to retrieve the value of a property from a data source.
        /// </summary>
        Func<DesignViewModelData, object?>? Getter { get; set; }

        /// <summary>
        /// Gets or sets the action performed to assign a value to a property on a data source.
        /// </summary>
        Action<DesignViewModelData, object?>? Setter { get; set; }
    }
}
