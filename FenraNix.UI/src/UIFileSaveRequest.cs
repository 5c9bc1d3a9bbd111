/*
 * Command result carrying the file source to save; a null source throws at construction.
 */
using System;

namespace FenraNix.UI
{
    public class UIFileSaveRequest : IUICommandResult
    {
        public UIFileSource Source { get; }

        public UIFileSaveRequest(UIFileSource fileSource)
        {
            Source = fileSource ?? throw new ArgumentNullException(nameof(fileSource));
        }
    }
}
