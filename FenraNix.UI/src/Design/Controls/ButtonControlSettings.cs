/*
 * Settings for a button control, marked as atomic and labelled, with no properties of its own.
 */
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ButtonControlSettings : UIControlSettings
    {
        protected internal override bool IsAtomic() => true;
        protected internal override bool HasLabel() => true;
    }
}
