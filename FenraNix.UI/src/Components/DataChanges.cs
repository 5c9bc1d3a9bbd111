/*
 * Holds property values keyed by name and writes them onto a model, reporting whether every value
 * was applied and read back unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Components
{
    public class DataChanges
    {
        public bool IsEmpty => Properties.Count == 0;
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public bool TryApply(object model)
        {
            var properties = TypeDescriptorProvider.Default.CreateFromObject(model).Properties;

            var result = true;
            foreach (var pair in Properties)
            {
                // Names match by exact, case-sensitive comparison. A missing or read-only property
                // turns the result false but the loop goes on, and values already written stay
                // written.
                var property = properties.FirstOrDefault(x => x.Name == pair.Key);
                if (property?.Setter == null)
                {
                    result = false;
                    continue;
                }

                var value = DataHelper.ChangeType(pair.Value, property.Type);

                property.Setter(model, value);

                // Reading the value back catches setters that adjust or ignore what they were
                // given; an empty Properties set returns true.
                if (!Equals(property.Getter(model), value))
                    result = false;
            }
            return result;
        }
    }
}
