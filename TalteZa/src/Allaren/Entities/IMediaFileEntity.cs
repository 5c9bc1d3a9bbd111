namespace Allaren.Entities
{
    /// <summary>
    /// A file record (an attachment, an object file): its name and its content (base64), when it has been read.
    /// </summary>
    public interface IMediaFileEntity
    {
        int? Id { get; }

        string Name { get; }

        string Content { get; }
    }
}
