/*
 * Turns a UIWebSourceAttribute on a WebComponent property into WebControlSettings. It copies the
 * attribute's options and uses the model resolver to turn the property names the attribute
 * mentions into descriptors.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class WebControlSettingsResolver : ControlSettingsResolver<UIWebSourceAttribute, WebControlSettings>
    {
        /// <summary>
        /// WebComponent is the single value type listed here.
        /// </summary>
        public override IList<Type> ValueTypes { get; } = new Type[] { typeof(WebComponent) };

        protected override WebControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIWebSourceAttribute attribute)
        {
            var settings = CreateSettings();
            
            // With no attribute, the default settings from CreateSettings are returned unchanged.
            if (attribute != null)
            {
                settings.SourceType = attribute.SourceType;

                // Base URL values are read only for Content sources; for any other source type
                // they stay at their defaults.
                if (attribute.SourceType == UIWebSourceType.Content)
                {
                    settings.BaseUrl = attribute.BaseUrl;
                    settings.BaseUrlMember = resolver.CheckProperty(descriptor, attribute.BaseUrlProperty, null, attribute, nameof(UIWebSourceAttribute.BaseUrlProperty));
                }

                // The script object member is resolved whatever the source type is.
                settings.ScriptObjectMember = resolver.CheckProperty(descriptor, attribute.ScriptObjectProperty, null, attribute, nameof(UIWebSourceAttribute.ScriptObjectProperty));
                settings.AllowNavigation = attribute.AllowNavigation;
            }

            return settings;
        }
    }
}
