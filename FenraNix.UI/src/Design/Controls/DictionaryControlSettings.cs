/*
 * Settings for a dictionary editor that picks values from an item list, plus a formatter that
 * turns a stored value into display text. The formatter finds the item whose ValueMember equals
 * the value and shows that item's DisplayMember. Check-list views split a delimited value and
 * format each part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Models;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Controls
{
    public class DictionaryControlSettings : UIControlSettings
    {
        public object DataSource { get; set; }
        public IPropertyDescriptor DataSourceMember { get; set; }
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public IDisplayProvider DisplayProvider { get; set; }
        public UIDictionaryViewType ViewType { get; set; }
        public UISelectMode SelectMode { get; set; }

        protected internal override bool IsEdit() => true;

        protected internal override Func<object, object, string> CreateCustomFormatter()
        {
            // A check-list value is text holding several values separated by semicolons, pipes or
            // commas, and empty parts are dropped. Example: "1;;3" with items whose values are the
            // strings "1" and "3" and whose display texts are Red and Blue formats as "Red, Blue".
            if (ViewType == UIDictionaryViewType.CheckList)
            {
                return (component, value) =>
                {
                    if (value == null) return null;

                    var split = value.ToString()?.Split(new[] { ';', '|', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var sb = new StringBuilder();
                    if (split != null)
                    {
                        foreach (var v in split)
                        {
                            if (sb.Length > 0) sb.Append(", ");
                            sb.Append(FormatValue(component, v));
                        }
                    }

                    return sb.ToString();
                };
            }

            return FormatValue;
        }

        /// <summary>
        /// Returns null for a null value, and also when ValueMember is set but no item matches.
        /// </summary>
        private string FormatValue(object component, object value)
        {
            if (value == null) return null;

            if (!String.IsNullOrEmpty(ValueMember))
            {
                // A fixed DataSource is used before DataSourceMember, whose getter reads the list
                // from the component being formatted.
                var collection = DataSource 
                                 ?? DataSourceMember?.Getter.Invoke(component);
                object item = null;
                var ie = collection as IEnumerable;
                if (ie != null)
                {
                    foreach (var o in ie)
                        if (Equals(o.GetValue(ValueMember), value))
                        {
                            item = o;
                            break;
                        }
                }

                if (item == null)
                    return null;

                value = item;
            }

            // With no DisplayMember, the value or the matched item is formatted by the general
            // helper.
            return !String.IsNullOrEmpty(DisplayMember) ? value.GetValue(DisplayMember)?.ToString() : ColumnDescriptorHelper.Format(value);
        }
    }
}
