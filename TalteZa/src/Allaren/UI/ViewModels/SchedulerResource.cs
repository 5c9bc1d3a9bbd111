namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A resource (a row) of a scheduler: the items whose ResourceId is its Id stand in it.
    /// </summary>
    public class SchedulerResource
    {
        public int Id { get; }
        public string Caption { get; }

        public SchedulerResource(int id, string caption)
        {
            Id = id;
            Caption = caption;
        }
    }
}
