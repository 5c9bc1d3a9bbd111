/*
 * Stores named state values in a dictionary, either a new one or one passed in. A passed-in
 * dictionary is used directly rather than copied, so its key comparer decides how names match.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Components
{
    public class DictionaryStateContainer : IStateContainer
    {
        internal IDictionary<string, object> Dictionary { get; }

        public object this[string name]
        {
            // A missing name reads as null, the same as a stored null.
            get => Dictionary.TryGetValue(name, out var value) ? value : null;
            set => Dictionary[name] = value;
        }

        public DictionaryStateContainer()
        {
            Dictionary = new Dictionary<string, object>();
        }
        public DictionaryStateContainer(IDictionary<string, object> dictionary)
        {
            Dictionary = dictionary ?? throw new ArgumentNullException(nameof(dictionary));
        }
    }
}
