/*
 * Holds one scheduler resource: its source object, id and caption fixed at construction, plus a
 * settable image; DefaultResourceId is 1.
 */
namespace FenraNix.UI.Adapters
{
    public class SchedulerDataResource
    {
        internal static object DefaultResourceId => 1;

        public object Item { get; }
        public object Id { get; }
        public string Caption { get; }
        public object Image { get; set; }

        internal SchedulerDataResource(object item, object id, string caption)
        {
            Item = item;
            Id = id;
            Caption = caption;
        }

        public override string ToString() => Caption;
    }
}
