/*
 * Settings for a file control: an extension filter, a maximum file length and edit-control status.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class FileControlSettings : UIControlSettings
    {
        public string Filter { get; set; }
        public int MaximumFileLength { get; set; }

        protected internal override bool IsEdit() => true;
    }
}
