/*
 * Settings for a lookup control: an item lookup given directly or through a model property, value
 * and display member names, a display provider, and a data source given as a factory or as a
 * property.
 */
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class LookupControlSettings : UIControlSettings
    {
        public IItemLookup ItemLookup { get; set; }
        public IPropertyDescriptor ItemLookupMember { get; set; }
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public IDisplayProvider DisplayProvider { get; set; }
        public System.Func<object> DataSourceFactory { get; set; }
        public IPropertyDescriptor DataSourceMember { get; set; }
        public string DataSourceSelectedItemMember { get; set; }
    }
}
