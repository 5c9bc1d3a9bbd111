/*
 * Builds a pick list from the values of an enum type. It validates the inputs and takes either all
 * values or a given subset. It removes excluded values and members marked Browsable(false), and
 * labels each value with its display descriptor name. The resulting key/display pairs are passed
 * to the base class as plain objects, so the key and display providers unwrap them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

using Allaren.UI.ViewModels;

namespace TalteZa.UI.ViewModels
{
    [UIController]
    [UINavigationMenu(nameof(Clear))]
    public class EnumDictionaryVM : DictionaryBaseVM<object>
    {
        public EnumDictionaryVM(Type enumType, bool canClear = false, IEnumerable<object> items = null, IEnumerable<object> excludeItems = null)
            : base(Initialize(enumType, items, excludeItems)
                    .Cast<object>().ToList(),
                   x => (x as DisplayVM)?.Key,
                   x => (x as DisplayVM)?.Display,
                   canClear)
        {
        }

        private static IEnumerable<DisplayVM> Initialize(Type enumType, IEnumerable<object> items = null, IEnumerable<object> excludeItems = null)
        {
            // Only enum types are accepted.
            if (enumType.IsEnum == false)
            {
                throw new NotSupportedException();
            }

            // Each item must have exactly the enum type. A plain int with the same value fails.
            if (items != null && items.Any(x => x.GetType() != enumType))
            {
                throw new InvalidOperationException();
            }

            if (excludeItems != null && excludeItems.Any(x => x.GetType() != enumType))
            {
                throw new InvalidOperationException();
            }

            var allItems = Enum.GetValues(enumType).Cast<object>();
            // Members are matched to values by name. Only members whose name equals a value's
            // ToString text can exclude anything.
            var browsableFalseMembers = enumType.GetMembers().Where(x =>
            {
                var attributes = x.GetCustomAttributes(typeof(BrowsableAttribute), true);
                return attributes.Any(a => (a as BrowsableAttribute).Browsable == false);
            })
            .Select(x => x.Name);
            // Example: for enum {A, B, [Browsable(false)] C} with excludeItems [A], only B
            // remains.
            var excluded = allItems.Where(x => browsableFalseMembers.Contains(x.ToString()));
            // Except also removes duplicates, so a value repeated in items appears once. The
            // sequence is lazy and is evaluated by ToList in the constructor call.
            return (items ?? allItems).Except(excludeItems ?? new object[0])
                    .Except(excluded)
                    .Select(x => new DisplayVM(x, UIMemberDisplayDescriptorProvider.GetDescriptorForEnumValue(x).DisplayName));
        }
    }
}
