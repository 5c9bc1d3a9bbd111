/*
 * Identifies a setting by component, context and name. Component and context may be null, but name
 * may not. Equality is ordinal on all three parts and agrees with the combined hash.
 */
using System;
using JetBrains.Annotations;

namespace Allaren.Settings
{
    /// <summary>
    /// The key of a setting of <see cref="IAllarenSettingsManager"/>: its component (assembly), context (type) and name.
    /// </summary>
    [PublicAPI]
    public readonly struct SettingKey : IEquatable<SettingKey>
    {
        public SettingKey(string component, string context, string name)
        {
            Component = component;
            Context = context;
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Component { get; }
        public string Context { get; }
        public string Name { get; }

        public bool Equals(SettingKey other) => Component == other.Component && Context == other.Context && Name == other.Name;
        public override bool Equals(object obj) => obj is SettingKey other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Component, Context, Name);
        /// <summary>
        /// A null part joins as empty text, for example: ("App", "Page", "Size") gives
        /// "App.Page.Size", and (null, null, "Size") gives "..Size".
        /// </summary>
        public override string ToString() => string.Join(".", Component, Context, Name);
    }
}
