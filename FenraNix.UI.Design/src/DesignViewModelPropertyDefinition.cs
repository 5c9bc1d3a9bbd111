using System;
using System.Collections.Generic;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// A property of a built view model: its type, attributes, source and the accessors its source made.
    /// </summary>
    public sealed class DesignViewModelPropertyDefinition
    {
        internal DesignViewModelTypeInfo TypeInfo { get; }
        public Type Type { get; }
        public string Name { get; }
        public IList<Attribute> Attributes { get; }
        public string Source { get; }
        public string OverrideDictionaryKey { get; }

        public Func<DesignViewModelData, object> Getter { get; internal set; }
        public Action<DesignViewModelData, object> Setter { get; internal set; }
        public bool IsReadOnly => Setter == null;

        /// <summary>
        /// Position among the model's properties (values are read in this order).
        /// </summary>
        internal int Index { get; set; }
        /// <summary>
        /// Properties whose expressions read this one.
        /// </summary>
        internal HashSet<DesignViewModelPropertyDefinition> Derivatives { get; set; }
        /// <summary>
        /// The property that tells whether this one can be read ("NameCanRead").
        /// </summary>
        internal DesignViewModelPropertyDefinition CanReadProperty { get; set; }

        internal DesignViewModelPropertyDefinition(DesignViewModelTypeInfo typeInfo, string name, IList<Attribute> attributes, string source, string overrideDictionaryKey)
        {
            TypeInfo = typeInfo ?? throw new ArgumentNullException(nameof(typeInfo));
            Type = typeInfo.ToRuntimeType();
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            Source = source;
            OverrideDictionaryKey = overrideDictionaryKey;
        }

        public override string ToString() => TypeInfo + " " + Name;
    }
}
