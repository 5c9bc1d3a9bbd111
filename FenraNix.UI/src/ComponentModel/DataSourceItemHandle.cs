/*
 * Pairs an item with its index in the data source; two handles are equal when both the index and
 * the item are equal.
 */
namespace FenraNix.UI.ComponentModel
{
    public class DataSourceItemHandle
    {
        public int Index { get; }
        public object Item { get; }

        public DataSourceItemHandle(int index, object item)
        {
            Index = index;
            Item = item;
        }

        private bool Equals(DataSourceItemHandle other) => Index == other.Index && Equals(Item, other.Item);
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is DataSourceItemHandle other && Equals(other);
        /// <summary>
        /// The hash mixes the index with the item's hash, and a null item contributes 0.
        /// </summary>
        public override int GetHashCode() => unchecked(((Index * 397) ^ (Item?.GetHashCode() ?? 0)));
    }
}
