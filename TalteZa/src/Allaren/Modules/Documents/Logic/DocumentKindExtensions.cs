namespace Allaren.Modules.Documents.Logic
{
    /// <summary>The <see cref="DocumentKindInfo"/> of a document kind.</summary>
    public static class DocumentKindExtensions
    {
        public static DocumentKindInfo GetKindInfo(this EDocumentKind kind) => new DocumentKindInfo(kind);
    }
}
