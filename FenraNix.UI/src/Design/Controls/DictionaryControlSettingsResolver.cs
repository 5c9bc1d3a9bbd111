/*
 * Resolves dictionary (pick-from-list) control settings for a model property in three stages.
 * First it copies values from a UIDictionaryAttribute when one is present. Next it builds an
 * enum-derived item list when no source or member name has been set. Last it guesses a data-source
 * property through the resolver's related-property suffix. Each later stage only fills what the
 * earlier ones left null, so an attribute that sets just ValueMember blocks the enum list but
 * still allows the guessed DataSourceMember.
 */
using FenraNix.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Controls
{
    public class DictionaryControlSettingsResolver : ControlSettingsResolver<UIDictionaryAttribute, DictionaryControlSettings>
    {
        protected override DictionaryControlSettings Resolve(UIModelResolver resolver, Descriptors.UIModelPropertyDescriptor descriptor, UIDictionaryAttribute attribute)
        {
            var settings = CreateSettings();
            var propertyType = descriptor.PropertyType;

            // The fallback select mode is Multiple for a collection property or a CheckList/List
            // view type. Otherwise it is Optional when IsNullableType reports true and Required
            // when it does not. A null attribute makes the ?. comparison null, which is not true.
            // For example, List<int> gives Multiple, int? gives Optional and int gives Required.
            var defaultSelectMode = (propertyType.IsEnumerableCollectionType() || attribute?.ViewType.In(UIDictionaryViewType.CheckList, UIDictionaryViewType.List) == true)
                ? UISelectMode.Multiple
                : propertyType.IsNullableType() ? UISelectMode.Optional : UISelectMode.Required;

            // Attribute
            if (attribute != null)
            {
                settings.DataSource = attribute.GetDataSource();
                settings.DataSourceMember = resolver.CheckProperty(descriptor, attribute.DataSourceProperty, null, attribute, nameof(UIDictionaryAttribute.DataSourceProperty));
                settings.ValueMember = attribute.ValueMember;
                settings.DisplayMember = attribute.DisplayMember;
                settings.DisplayProvider = attribute.GetDisplayProvider();
                // The attribute's SelectMode is used only when HasSelectMode reports it was set.
                settings.SelectMode = attribute.HasSelectMode ? attribute.SelectMode : defaultSelectMode;
                settings.ViewType = attribute.ViewType;
            }
            else
                settings.SelectMode = defaultSelectMode;

            // Enum
            if (settings.DataSource == null && settings.DataSourceMember == null && settings.ValueMember == null && settings.DisplayMember == null)
            {
                // A plain enum is used as is, and a Nullable<enum> is unwrapped; any other type
                // yields null or a non-enum and skips the list.
                var enumType = propertyType.IsEnum ? propertyType : Nullable.GetUnderlyingType(propertyType);
                if (enumType != null && enumType.IsEnum)
                {
                    // GetFields also returns the enum's special-named instance value field, which
                    // the IsSpecialName filter drops, and obsolete members are hidden. Each
                    // remaining static field gives its boxed value paired with its display name,
                    // sorted by that name.
                    var enumValues = enumType
                        .GetFields()
                        .Where(x => !x.IsSpecialName && x.GetCustomAttribute<ObsoleteAttribute>() == null)
                        .Select(x => Tuple.Create(x.GetValue(null), UIMemberDisplayDescriptorProvider.GetDescriptor(x).DisplayName))
                        .OrderBy(x => x.Item2)
                        .ToList();

                    settings.DataSource = enumValues;
                    // The item list is a list of tuples, so the value and display members are the
                    // tuple's Item1 and Item2.
                    settings.ValueMember = nameof(Tuple<object, string>.Item1);
                    settings.DisplayMember = nameof(Tuple<object, string>.Item2);
                }
            }

            // Guess
            if (settings.DataSource == null && settings.DataSourceMember == null)
                settings.DataSourceMember = resolver.GetRelatedProperty(descriptor, resolver.GetSuffixForDataSource(), false, typeof(object));

            return settings;
        }
    }
}
