using System.Collections.Generic;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// Values a list keeps about itself by name (the document kind, the order type, ...), set when it is created and read by its page.
    /// </summary>
    public class ListVMMetadata
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void SetValue(string key, object value) => _values[key] = value;

        public T GetValue<T>(string key) => _values.TryGetValue(key, out var value) && value is T result ? result : default;
    }
}
