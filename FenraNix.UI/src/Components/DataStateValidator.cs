/*
 * Runs data-annotation validation over an object's properties and records each failure in a
 * DataStateBuilder. The public overloads pass a fixed mode or none, check both arguments for null,
 * and take the property list from TypeDescriptorProvider. ValidateObjectProperties may skip a
 * property that its companion "can read" property marks unreadable, reads each remaining value
 * once, and runs every ValidationAttribute on it. Recursive attributes open nested builder scopes
 * for child objects and collection items. Object-level checks from IValidatableObject and
 * IValidatable run after the properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Components
{
    public static class DataStateValidator
    {
        public static void ValidateObject(DataStateBuilder builder, object instance) => ValidateObject(builder, instance, null);
        public static void ValidateObject(DataStateBuilder builder, object instance, UIValidationMode mode) => ValidateObject(builder, instance, (UIValidationMode?)mode);
        private static void ValidateObject(DataStateBuilder builder, object instance, UIValidationMode? mode)
        {
            if (builder == null)
                throw new ArgumentNullException(nameof(builder));
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            var type = TypeDescriptorProvider.Default.CreateFromObject(instance);
            ValidateObjectProperties(builder, instance, type.Properties, mode);
        }
        private static void ValidateObjectProperties(DataStateBuilder builder, object instance, IList<IPropertyDescriptor> members, UIValidationMode? mode)
        {
            ValidationContext? context = null;

            // With no explicit mode, the mode comes from the attribute on the runtime type, or
            // else defaults to VisibleProperties. Nested calls pass no mode, so each child object
            // resolves its own.
            if (mode == null)
                mode = instance.GetType().GetCustomAttribute<UIValidationModeAttribute>()?.Mode ?? UIValidationMode.VisibleProperties;

            foreach (var member in members)
            {
                // Reading the value is deferred until the first attribute, so members without
                // validation attributes are never read.
                var valueGotten = false;
                var value = default(object);
                foreach (var attribute in member.GetAttributes<ValidationAttribute>())
                {
                    if (!valueGotten)
                    {
                        if (mode == UIValidationMode.VisibleProperties)
                        {
                            var access = member
                                .Attributes
                                .OfType<UIAccessAttribute>()
                                .FirstOrDefault();

                            // The companion property name comes from UIAccessAttribute, falling
                            // back to Name + "CanRead" when absent. For Email, EmailCanRead is
                            // used. An empty name turns the check off.
                            var canReadPropertyName = access?.CanReadProperty ?? member.Name + "CanRead";
                            if (!String.IsNullOrEmpty(canReadPropertyName))
                            {
                                var canRead = members.FirstOrDefault(x => x.Name == canReadPropertyName);
                                // A missing companion or one without a getter leaves the member
                                // visible, so it is validated.
                                if (canRead?.Getter != null)
                                {
                                    var validCanReadValue = access?.CanReadValue ?? true;
                                    var canReadValue = canRead.Getter(instance);

                                    // The expected value defaults to true, so EmailCanRead
                                    // returning false skips Email. The break leaves the attribute
                                    // loop before any attribute runs, so the whole member is
                                    // skipped.
                                    if (!Object.Equals(canReadValue, validCanReadValue))
                                        break;
                                }
                            }
                        }

                        // One ValidationContext is created lazily and reused, with MemberName and
                        // DisplayName overwritten for each member.
                        if (context == null)
                            context = new ValidationContext(instance);
                        context.MemberName = member.Name;
                        context.DisplayName = UIMemberDisplayDescriptorProvider
                            .GetDescriptor(member)
                            .DisplayName;

                        value = member.Getter(instance);
                        valueGotten = true;
                    }

                    if (attribute is UIRecursiveValidationAttribute)
                    {
                        // Strings are excluded even though they are IEnumerable, so they are never
                        // walked character by character.
                        if (value != null && !(value is string) && !value.GetType().IsValueType)
                        {
                            builder.BeginMember(member.Name);
                            try
                            {
                                if (value is IEnumerable enumerable)
                                {
                                    foreach (var item in enumerable)
                                    {
                                        // Null items are skipped without opening an item scope.
                                        if (item == null)
                                            continue;

                                        try
                                        {
                                            builder.BeginItem(item);
                                            ValidateObject(builder, item);
                                        }
                                        finally { builder.End(); }
                                    }
                                }
                                else
                                    ValidateObject(builder, value);
                            }
                            finally { builder.End(); }
                        }

                        continue;
                    }

                    var result = attribute.GetValidationResult(value, context);
                    if (result != null)
                    {
                        // A UIValidationAttribute can set its own state, such as a warning. Any
                        // other attribute reports Error.
                        var invalidState = (attribute as UIValidationAttribute)?.InvalidState ?? DataStateType.Error;
                        builder.Add(result.MemberNames, invalidState, result.ErrorMessage);
                    }
                }
            }

            // Validable object
            if (instance is System.ComponentModel.DataAnnotations.IValidatableObject validableObject)
            {
                // MemberName is cleared so object-level results are not tied to the last property
                // validated.
                if (context == null)
                    context = new ValidationContext(instance);
                else
                    context.MemberName = null;

                var results = validableObject.Validate(context);
                foreach (var result in results)
                    builder.Add(result.MemberNames, DataStateType.Error, result.ErrorMessage);
            }
            if (instance is IValidatable validatable)
            {
                validatable.Validate(builder);
            }
        }
    }
}
