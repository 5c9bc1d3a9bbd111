/*
 * Settings for a directory control, which reports itself as an edit control.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class DirectoryControlSettings : UIControlSettings
    {
        protected internal override bool IsEdit() => true;
    }
}
