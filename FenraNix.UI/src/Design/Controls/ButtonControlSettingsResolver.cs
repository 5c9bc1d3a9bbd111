/*
 * Turns delegate-typed properties linked to the button attribute into fresh button settings,
 * without reading anything from the attribute.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ButtonControlSettingsResolver : ControlSettingsResolver<UIButtonAttribute, ButtonControlSettings>
    {
        /// <summary>
        /// Delegate is the one value type this resolver declares.
        /// </summary>
        public override IList<Type> ValueTypes { get; } = new[] { typeof(Delegate) };

        protected override ButtonControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIButtonAttribute attribute)
        {
            return CreateSettings();
        }
    }
}
