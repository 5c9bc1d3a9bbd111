namespace ELMEVEX.App.Windows
{
    using System;

    /// <summary>
    /// One entry of the app's window list: a window definition, where it comes from (its export's location) and an id
    /// that tells apart entries made from one definition.
    /// </summary>
    public class AppWindowIdentity
    {
        public AppWindowIdentity(IAppWindowDefinition definition, Uri location, Guid guid)
        {
            Definition = definition ?? throw new ArgumentNullException(nameof(definition));
            Location = location;
            Guid = guid;
        }

        public IAppWindowDefinition Definition { get; }
        public Uri Location { get; }
        public Guid Guid { get; }

        /// <summary>A caption that replaces the definition's one.</summary>
        public string CustomCaption { get; set; }

        public override string ToString() => CustomCaption ?? Definition.Caption;
    }
}
