using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.ComponentModel;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.Lookups
{
    /// <summary>
    /// Finds the values of an enum by their keys (a value of <typeparamref name="TEnum"/> or its number): each as the
    /// <see cref="DisplayVM"/> (Key, Display) that <see cref="TalteZa.UI.ViewModels.EnumDictionaryVM"/> lists for it.
    /// </summary>
    public class EnumLookup<TEnum> : IItemLookup where TEnum : struct, Enum
    {
        public IList<object> Lookup(IList<object> keys)
        {
            return (keys ?? new List<object>()).Where(x => x != null)
                .Select(x => x is TEnum ? x : Enum.ToObject(typeof(TEnum), x))
                .Select(x => (object)new DisplayVM(x, UIMemberDisplayDescriptorProvider.GetDescriptorForEnumValue(x).DisplayName))
                .ToList();
        }
    }
}
