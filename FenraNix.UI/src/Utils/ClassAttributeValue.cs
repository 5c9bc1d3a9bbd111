/*
 * Holds a CSS class list as one normalized string, or null when there are no classes, so
 * default(ClassAttributeValue) equals Empty and IsEmpty. The constructors trim each input and join
 * the non-blank entries with single spaces. The + operators append without checking for
 * duplicates, while TryAdd and TryRemove treat the list as a set split on spaces. Every operation
 * returns a new value and leaves the original unchanged.
 */
using System;
using System.Linq;
using System.Text;
using FenraNix.Utils;

namespace FenraNix.UI.Utils
{
    public readonly struct ClassAttributeValue
    {
        public static readonly ClassAttributeValue Empty;

        public bool IsEmpty => Value is null;
        public string? Value { get; }

        public ClassAttributeValue(string? value)
        {
            // Whitespace-only input becomes null, so IsEmpty holds for it as well as for null.
            Value = !String.IsNullOrWhiteSpace(value) ? value!.Trim() : null;
        }
        public ClassAttributeValue(params string?[] classes)
        {
            // The builder is created only when a second non-blank entry appears; for example
            // (null, " a ", "", "b") gives "a b".
            StringBuilder? sb = null;
            Value = null;

            for (int i = 0; i < classes.Length; i++)
            {
                var value = classes[i];
                if (!String.IsNullOrWhiteSpace(value))
                {
                    if (Value is null)
                        Value = value!.Trim();
                    else
                    {
                        if (sb is null)
                        {
                            sb = new StringBuilder();
                            sb.Append(Value);
                        }

                        sb.Append(" ");
                        sb.Append(value!.Trim());
                    }
                }
            }

            if (sb is { })
                Value = sb.ToString();
        }

        public ClassAttributeValue TryAdd(string? value) => TryAddOrRemove(value, true);
        public ClassAttributeValue TryRemove(string? value) => TryAddOrRemove(value, false);
        private ClassAttributeValue TryAddOrRemove(string? value, bool add)
        {
            if (!value.HasContent())
                return this;

            if (IsEmpty)
                return add ? new ClassAttributeValue(value) : this;

            // Union and Except both drop duplicates, so "a b a" plus "c" gives "a b c". Removing
            // "a b" from "a b" joins to an empty string, which the constructor turns back into
            // Empty.
            var wClasses = add ? Value!.Split(' ').Union(value!.Split(' ')) : Value!.Split(' ').Except(value!.Split(' '));
            return new ClassAttributeValue(String.Join(" ", wClasses));
        }

        public static ClassAttributeValue operator +(in ClassAttributeValue left, in ClassAttributeValue right)
        {
            if (right.Value is null)
                return left;
            if (left.Value is null)
                return right;
            return new ClassAttributeValue(left.Value, right.Value);
        }
        public static ClassAttributeValue operator +(in ClassAttributeValue left, string? right)
        {
            if (String.IsNullOrWhiteSpace(right))
                return left;
            if (left.Value is null)
                return new ClassAttributeValue(right);
            return new ClassAttributeValue(left.Value, right);
        }

        public static implicit operator ClassAttributeValue(string? value) => new ClassAttributeValue(value);

        public override string ToString() => Value ?? "Empty";
    }
}
