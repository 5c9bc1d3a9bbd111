using System;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    /// <summary>
    /// The platform's default type converter: the conversions of DataHelper.
    /// </summary>
    public class DefaultTypeConverter : ITypeConverter
    {
        public virtual bool TryChangeType(object value, Type type, out object result) => DataHelper.TryChangeType(value, type, out result);
        public virtual bool TryChangeType<T>(object value, out T result) => DataHelper.TryChangeType(value, out result);
    }
}
