/*
 * Settings for a full-view master-detail control, holding the model property that supplies the
 * master source.
 */
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class MasterDetailControlSettings : UIControlSettings
    {
        public IPropertyDescriptor MasterSourceProperty { get; set; }

        protected internal override bool IsFullViewControl() => true;
    }
}
