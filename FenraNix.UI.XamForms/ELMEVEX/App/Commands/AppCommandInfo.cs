namespace ELMEVEX.App.Commands
{
    using System;

    /// <summary>
    /// An app command with the location of its export.
    /// </summary>
    public class AppCommandInfo
    {
        public AppCommandInfo(IAppCommand command, Uri location)
        {
            Command = command ?? throw new ArgumentNullException(nameof(command));
            Location = location;
        }

        public IAppCommand Command { get; }
        public Uri Location { get; }
    }
}
