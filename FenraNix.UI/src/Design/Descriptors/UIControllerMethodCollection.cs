using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenraNix.UI.Design.Descriptors
{
    /// <summary>
    /// The methods of a controller; the indexer finds one by name (null when there is none).
    /// </summary>
    public class UIControllerMethodCollection : ReadOnlyCollection<UIControllerMethodDescriptor>
    {
        public UIControllerMethodCollection(IList<UIControllerMethodDescriptor> list)
            : base(list)
        {
        }

        public UIControllerMethodDescriptor this[string name]
        {
            get
            {
                if (string.IsNullOrEmpty(name))
                    return null;

                for (var i = 0; i < Count; i++)
                {
                    if (this[i].Name == name)
                        return this[i];
                }
                return null;
            }
        }
    }
}
