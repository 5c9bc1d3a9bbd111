/*
 * Pairs a value with a display name; NamedValue.Create lets the compiler infer T, and the generic
 * class compares by both parts, prints as its name and converts implicitly back to the bare value.
 */
using System;

namespace ELMEVEX
{
    public static class NamedValue
    {
        public static NamedValue<T> Create<T>(T value, string name)
        {
            return new NamedValue<T>(value, name);
        }
    }

    /// <summary>
    /// Represents a named value
    /// </summary>
    /// <typeparam name="T">Type of a named value</typeparam>
    public class NamedValue<T>
    {
        #region Public Properties

        /// <summary>
        /// Value
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }

        #endregion

        #region Ctor

        public NamedValue(T value, string name)
        {
            Value = value;
            Name = name;
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// XOR of the two hashes, with a null part contributing 0, so objects equal under Equals
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;

            if (Value != null)
                result ^= Value.GetHashCode();

            if (Name != null)
                result ^= Name.GetHashCode();

            return result;
        }

        public override bool Equals(object obj)
        {
            var other = obj as NamedValue<T>;
            if (other == null)
                return false;

            // The static object.Equals treats two nulls as equal and otherwise calls the instance
            // Equals, so null values or names compare without throwing.
            return Equals(other.Value, Value) && Equals(other.Name, Name);
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Implicit operators

        /// <summary>
        /// A null NamedValue converts to default(T), e.g. 0 for int, instead of throwing.
        /// </summary>
        public static implicit operator T(NamedValue<T> nv)
        {
            return nv != null ? nv.Value : default(T);
        }

        #endregion
    }
}
