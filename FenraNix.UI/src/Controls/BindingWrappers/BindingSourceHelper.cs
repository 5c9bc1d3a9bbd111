using System.Collections;
using System.Collections.Specialized;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// The items source of a binding wrapper that follows its collection's changes.
    /// </summary>
    internal static class BindingSourceHelper
    {
        /// <summary>
        /// Sets <paramref name="source"/> to <paramref name="value"/>, moving <paramref name="onChanged"/> from the old collection
        /// to the new one; false when it is the same collection.
        /// </summary>
        public static bool SetSource(ref IEnumerable source, IEnumerable value, NotifyCollectionChangedEventHandler onChanged)
        {
            if (ReferenceEquals(source, value))
                return false;

            if (source is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= onChanged;
            source = value;
            if (source is INotifyCollectionChanged observable)
                observable.CollectionChanged += onChanged;
            return true;
        }
    }
}
