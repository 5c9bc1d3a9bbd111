/*
 * Holds the built form of one designed view model: its name, a caption computed from a model's
 * data, its attributes and its property definitions. The internal constructor throws on a null
 * caption, attribute list or property list but accepts a null name, which ToString then returns.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// A designed view model, built (<see cref="DesignViewModelBuilder.TryCreate"/>): its attributes and its properties with their accessors.
    /// </summary>
    public sealed class DesignViewModelDefinition
    {
        public string Name { get; }
        /// <summary>
        /// The caption is a function of the data rather than fixed text, so each data instance gets
        /// its own.
        /// </summary>
        public Func<DesignViewModelData, string> Caption { get; }
        public IList<Attribute> Attributes { get; }
        public IList<DesignViewModelPropertyDefinition> Properties { get; }

        internal DesignViewModelDefinition(string name, Func<DesignViewModelData, string> caption, IList<Attribute> attributes, IList<DesignViewModelPropertyDefinition> properties)
        {
            Name = name;
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
            Attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            Properties = properties ?? throw new ArgumentNullException(nameof(properties));
        }

        public override string ToString() => Name;
    }
}
