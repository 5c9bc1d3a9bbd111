/*
 * Resolves file control settings by copying the UIFileAttribute's Extensions into Filter and
 * copying its MaximumFileLength; without an attribute both keep the values CreateSettings gave
 * them.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class FileControlSettingsResolver : ControlSettingsResolver<UIFileAttribute, FileControlSettings>
    {
        protected override FileControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIFileAttribute attribute)
        {
            var settings = CreateSettings();
            // The cast to object makes this a plain reference check, bypassing any == overload.
            if ((object)attribute != null)
            {
                settings.Filter = attribute.Extensions;
                settings.MaximumFileLength = attribute.MaximumFileLength;
            }

            return settings;
        }

        public override IList<Type> ValueTypes { get; } = new[] { typeof(UIFileSource) };
    }
}
