/*
 * Settings for a user-supplied control, given either as a type or as a ready instance, together
 * with the name of the bound value property.
 */
using System;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class CustomControlSettings : UIControlSettings
    {
        public Type ControlTemplate { get; set; }
        public object ControlInstance { get; set; }
        public string ControlValuePropertyName { get; set; }
        public bool OneWayBinding { get; set; }
        public bool IsEditor { get; set; }

        protected internal override bool IsEdit() => IsEditor;
    }
}
