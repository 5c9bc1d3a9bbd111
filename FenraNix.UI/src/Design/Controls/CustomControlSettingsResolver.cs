/*
 * Builds custom control settings from an editor attribute or, when there is none, from a
 * design-template attribute on the property's type. With the editor attribute, it finds the
 * control type from a created instance, then EditorType, then a type name. It then chooses the
 * value property and adds the extra member and command bindings. Failures are reported through the
 * resolver's output, and null is returned.
 */
using System;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class CustomControlSettingsResolver : ControlSettingsResolver<UIEditorAttribute, CustomControlSettings>
    {
        protected override CustomControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIEditorAttribute attribute)
        {
            if (attribute != null)
            {
                // When CreateControl returns an instance, that instance's runtime type takes
                // priority over EditorType.
                var controlInstance = attribute.CreateControl();

                var editorType = controlInstance?.GetType() ?? attribute.EditorType;
                if (editorType == null)
                {
                    // The type name is looked up only when neither an instance nor EditorType gave
                    // a type. An unknown name is reported as an error tied to EditorTypeName.
                    if (!String.IsNullOrEmpty(attribute.EditorTypeName))
                    {
                        editorType = Type.GetType(attribute.EditorTypeName);
                        if (editorType == null)
                        {
                            resolver.Output(Components.DataStateType.Error, "Type " + attribute.EditorTypeName + " not found.", descriptor)
                                .WithAttribute(typeof(UIEditorAttribute), nameof(UIEditorAttribute.EditorTypeName));
                            return null;
                        }
                    }
                    // This is reached when EditorTypeName is empty, so the missing EditorType is
                    // reported instead.
                    if (editorType == null)
                    {
                        resolver.MissingAttributeProperty<UIEditorAttribute>(descriptor, nameof(UIEditorAttribute.EditorType));
                        return null;
                    }
                }

                // An explicit EditorValueProperty wins. Otherwise the resolver's default property
                // for the control's type is used.
                var editorValueProperty = !String.IsNullOrEmpty(attribute.EditorValueProperty)
                    ? attribute.EditorValueProperty
                    : resolver.GetDefaultProperty(controlInstance?.GetType() ?? editorType);

                var settings = new CustomControlSettings
                {
                    ControlValuePropertyName = editorValueProperty,
                    OneWayBinding = attribute.OneWayBinding
                };

                // Exactly one of ControlTemplate and ControlInstance is set: the type is stored
                // when there is no instance, and the ready instance is stored otherwise.
                if (controlInstance == null) settings.ControlTemplate = editorType;
                else settings.ControlInstance = controlInstance;

                foreach (var binding in attribute.GetCustomBindings())
                {
                    // Each custom binding links a control member to the binding descriptor of the
                    // named model property.
                    var memberDescriptor = descriptor.Model.GetProperty(binding.ModelMember).BindingDescriptor;
                    settings.CustomBindings.Add(new UIControlBinding(binding.ControlMember, memberDescriptor, binding.OneWayBinding));
                }
                foreach (var binding in attribute.GetCustomCommandsBindings())
                {
                    // A command binding with no event name or no command name is skipped silently.
                    // A command name that is not found on the model is reported and skipped, and
                    // the remaining bindings are still added.
                    if (String.IsNullOrEmpty(binding.ControlEventName) || String.IsNullOrEmpty(binding.CommandName))
                        continue;

                    var command = resolver.GetCommandByName(resolver.Model, binding.CommandName);
                    if (command == null)
                    {
                        resolver.AttributeMethodNotFound<UIEditorAttribute>(descriptor, binding.CommandName, nameof(UIEditorAttribute.GetCustomCommandsBindings));
                        continue;
                    }

                    settings.CustomCommandsBindings.Add(new UIControlCommandBinding(binding.ControlEventName, command));
                }

                return settings;
            }
            else
            {
                // The design-template attribute is also looked for on the property type's base
                // types. When neither attribute gives a type, the method returns null.
                var designTemplate = descriptor.PropertyType.GetCustomAttribute<UIDesignTemplateAttribute>(true);
                if (designTemplate?.TemplateType != null)
                {
                    return new CustomControlSettings
                    {
                        ControlTemplate = designTemplate.TemplateType,
                        ControlValuePropertyName = resolver.GetDefaultProperty(designTemplate.TemplateType)
                    };
                }
            }

            return null;
        }
    }
}
