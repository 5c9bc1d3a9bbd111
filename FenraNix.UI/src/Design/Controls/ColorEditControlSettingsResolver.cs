/*
 * Turns UIColor properties linked to the color picker attribute into plain color edit settings,
 * without reading the attribute's values.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ColorEditControlSettingsResolver : ControlSettingsResolver<UIColorPickerAttribute, ColorEditControlSettings>
    {
        /// <summary>
        /// UIColor is the one value type this resolver declares.
        /// </summary>
        public override IList<Type> ValueTypes { get; } = new[] { typeof(UIColor) };

        protected override ColorEditControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIColorPickerAttribute attribute)
        {
            return CreateSettings();
        }
    }
}
