/*
 * Describes one column by type, names, description, attributes and parent, and hands out its
 * IColumnDescriptor either as given or lazily from a creator delegate. The creator runs on the
 * first Descriptor read, its result is cached, and the delegate is then dropped.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>Provides column data.</summary>
    public sealed class ColumnDescriptorInfo
    {
        /// <summary>
        /// Set only by the creator constructor and null once the descriptor has been built, so
        /// later reads never call it again.
        /// </summary>
        private Func<IColumnDescriptor> _creator;
        private IColumnDescriptor _descriptor;

        /// <summary>The data type of the column.</summary>
        public Type Type { get; }

        /// <summary>The internal name of the column.</summary>
        public string Name { get; }

        /// <summary>The full path to the column including all nested columns.</summary>
        public string DisplayName { get; }

        /// <summary>The column description.</summary>
        public string Description { get; }

        /// <summary>Parent column descriptor.</summary>
        public ColumnDescriptorInfo Parent { get; internal set; }

        /// <summary>Provides descriptor for column.</summary>
        public IColumnDescriptor Descriptor
        {
            get
            {
                if (_descriptor is null)
                {
                    // A null result throws and leaves the creator in place, so the next read tries
                    // again.
                    _descriptor = _creator() ?? throw new Exception("Column creator returns null.");
                    _creator = null;
                }

                return _descriptor;
            }
        }

        internal IList<Attribute> Attributes { get; }

        /// <summary>
        /// Name must hold non-whitespace text and type must not be null. A null display name
        /// becomes empty and null attributes become an empty array, while description may stay
        /// null.
        /// </summary>
        private ColumnDescriptorInfo(Type type, string name, string displayName, string description, IList<Attribute> attributes)
        {
            if (String.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));

            Type = type ?? throw new ArgumentNullException(nameof(type));
            Name = name;
            DisplayName = displayName ?? String.Empty;
            Description = description;

            Attributes = attributes ?? Array.Empty<Attribute>();
        }
        internal ColumnDescriptorInfo(Type type, string name, string displayName, string description, IList<Attribute> attributes, Func<IColumnDescriptor> creator)
            : this(type, name, displayName, description, attributes) => _creator = creator ?? throw new ArgumentNullException(nameof(creator));
        /// <summary>
        /// Attributes are taken from the descriptor itself.
        /// </summary>
        internal ColumnDescriptorInfo(Type type, string name, string displayName, string description, IColumnDescriptor descriptor)
            : this(type, name, displayName, description, (descriptor ?? throw new ArgumentNullException(nameof(descriptor))).Attributes)
            => _descriptor = descriptor;

        /// <summary>Converts the current column to <see cref="string" />.</summary>
        public override string ToString() => DisplayName;
    }
}
