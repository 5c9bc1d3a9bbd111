using System;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>
    /// Converts values between types for bindings and computed columns (UIPlatform.TypeConverter).
    /// </summary>
    public interface ITypeConverter
    {
        bool TryChangeType(object value, Type type, out object result);
        bool TryChangeType<T>(object value, out T result);
    }
}
