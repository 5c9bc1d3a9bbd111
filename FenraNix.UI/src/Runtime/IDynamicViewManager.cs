namespace FenraNix.UI.Runtime
{
    /// <summary>
    /// A dynamic view as its host control sees it: the view model shown (Source) and the root section.
    /// </summary>
    public interface IDynamicViewManager
    {
        object Source { get; set; }
        bool ReadOnly { get; set; }
        DynamicViewSection Root { get; }
    }
}
