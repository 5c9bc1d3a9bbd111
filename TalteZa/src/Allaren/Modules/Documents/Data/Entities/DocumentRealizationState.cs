namespace Allaren.Modules.Documents.Data.Entities
{
    /// <summary>
    /// The realization state of a document as its card shows it ("Stan realizacji"): still in the buffer, or closed.
    /// </summary>
    public enum DocumentRealizationState
    {
        Buffer = 0,
        Closed = 1
    }
}
