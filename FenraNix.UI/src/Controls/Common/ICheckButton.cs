using System;

namespace FenraNix.UI.Controls.Common
{
    public interface ICheckButton : IButton
    {
        /// <summary>
        /// Checked changed event.
        /// </summary>
        event EventHandler CheckedChanged;

        bool Checked { get; set; }
    }
}
