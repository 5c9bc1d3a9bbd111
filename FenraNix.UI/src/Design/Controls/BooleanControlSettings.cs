/*
 * Settings for a boolean editor control that reports itself as an atomic, labelled edit control
 * and can switch to a three-state mode.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class BooleanControlSettings : UIControlSettings
    {
        public bool ThreeState { get; set; }
        protected internal override bool IsEdit() => true;
        protected internal override bool IsAtomic() => true;
        protected internal override bool HasLabel() => true;
    }
}
