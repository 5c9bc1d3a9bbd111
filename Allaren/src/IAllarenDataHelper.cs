/*
 * Value conversion and string parsing, each in a generic form and a Type-based form. The Try
 * methods report success through a bool and an out value, and the Default variants take a fallback
 * that is default(T) unless given. ToStandardString formats bool and DateTime values.
 */
using System;
using JetBrains.Annotations;

namespace Allaren
{
    [PublicAPI]
    public interface IAllarenDataHelper
    {
        T ChangeType<T>(object value);
        object ChangeType(object value, Type destinationType);
        bool TryChangeType<T>(object value, out T result);
        bool TryChangeType(object value, Type destinationType, out object result);
        T TryChangeTypeDefault<T>(object value, T defaultValue = default);

        T Parse<T>(string value);
        object Parse(string value, Type destinationType);
        bool TryParse<T>(string value, out T result);
        bool TryParse(string value, Type type, out object result);
        T TryParseDefault<T>(string value, T defaultValue = default);

        string ToStandardString(bool value);
        string ToStandardString(DateTime value);
    }
}
