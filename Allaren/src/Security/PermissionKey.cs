/*
 * Wraps a permission name in a value type that compares by ordinal, case-sensitive string
 * equality, and a plain string converts to it implicitly. A null name is rejected when a key is
 * constructed.
 */
using System;
using JetBrains.Annotations;

namespace Allaren.Security
{
    /// <summary>
    /// The key of a permission that <see cref="IAllarenPermissionManager"/> resolves to the identities holding it.
    /// </summary>
    [PublicAPI]
    public readonly struct PermissionKey : IEquatable<PermissionKey>
    {
        public PermissionKey(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Name { get; }

        public bool Equals(PermissionKey other) => string.Equals(Name, other.Name, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is PermissionKey other && Equals(other);
        /// <summary>
        /// A default-constructed key has a null Name: it hashes to 0 and equals only another
        /// default key.
        /// </summary>
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;
        public override string ToString() => Name;

        public static implicit operator PermissionKey(string name) => new PermissionKey(name);
    }
}
