/*
 * Argument checks that throw ArgumentNullException, ArgumentException or
 * ArgumentOutOfRangeException. Through CallerArgumentExpression, paramName defaults to the text of
 * the caller's argument, so Guard.ArgumentNotNull(type) reports "type". Callers such as DataHelper
 * may pass nameof explicitly instead.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace ELMEVEX.Utils
{
    /// <summary>
    /// Argument checks that throw the matching <see cref="ArgumentException"/>.
    /// </summary>
    public static class Guard
    {
        public static void ArgumentNotNull(object value, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
        }

        public static void ArgumentNotNullOrEmpty(string value, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
            // An empty string gets ArgumentException, kept apart from the null case.
            if (value.Length == 0)
                throw new ArgumentException("Value can not be empty.", paramName);
        }

        public static void ArgumentNotNullOrEmpty(IEnumerable value, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
            // Collections are checked by Count. Other sequences are probed with a single MoveNext,
            // which starts an enumeration that one-shot sequences cannot repeat.
            if (value is ICollection collection ? collection.Count == 0 : !value.GetEnumerator().MoveNext())
                throw new ArgumentException("Collection can not be empty.", paramName);
        }

        public static void ArgumentNotNullOrWhiteSpace(string value, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
            // Null gets ArgumentNullException, while empty or blank text gets ArgumentException.
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("Value can not be empty or white space.", paramName);
        }

        public static void ArgumentNotNullWithNotNullItems(IEnumerable value, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
            // The whole sequence is walked and stops at the first null. An empty sequence passes.
            foreach (var item in value)
                if (item == null)
                    throw new ArgumentException("Collection can not contain null items.", paramName);
        }

        public static void ArgumentPositive(int value, [CallerArgumentExpression("value")] string paramName = null)
        {
            // Zero is rejected here, while ArgumentNonNegative accepts it.
            if (value <= 0)
                throw new ArgumentOutOfRangeException(paramName, value, "Value must be positive.");
        }

        public static void ArgumentNonNegative(int value, [CallerArgumentExpression("value")] string paramName = null)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(paramName, value, "Value can not be negative.");
        }

        /// <summary>
        /// Checks that <paramref name="index"/> lies in [<paramref name="lowerBound"/>, <paramref name="count"/>).
        /// </summary>
        public static void ArgumentIndexInRange(int index, string paramName, int count, int lowerBound = 0)
        {
            // The upper bound is exclusive, so index 5 with count 5 throws. With lowerBound 1 and
            // count 6, indexes 1 to 5 pass.
            if (index < lowerBound || index >= count)
                throw new ArgumentOutOfRangeException(paramName, index, "Index is out of range.");
        }

        /// <summary>
        /// Throws the <see cref="NotSupportedException"/> for an argument value that a switch has no case for.
        /// </summary>
        public static void ThrowNotSupportedArgumentValue(object value, [CallerArgumentExpression("value")] string paramName = null)
        {
            // This method always throws, but it returns void, so the compiler still needs a return
            // or throw after the call.
            throw new NotSupportedException("Value '" + value + "' of argument '" + paramName + "' is not supported.");
        }

        public static void ArgumentIsEnumType(Type type, [CallerArgumentExpression("type")] string paramName = null)
        {
            if (type == null)
                throw new ArgumentNullException(paramName);
            // Null gets ArgumentNullException before the enum check, so a missing type and a wrong
            // type report different exceptions.
            if (!type.IsEnum)
                throw new ArgumentException("Type " + type.FullName + " is not an enum type.", paramName);
        }
    }
}
