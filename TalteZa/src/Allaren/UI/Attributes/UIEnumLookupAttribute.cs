/*
 * Attribute that gives a property a lookup over an enum's values, built as an EnumDictionaryVM
 * with its multiple-select mode. The order-type enum is refused in the constructor, whose
 * exception names the dictionary attribute to use instead.
 */
using System;
using FenraNix.UI.Components;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.UI.Lookups;

namespace Allaren.UI.Attributes;

public class UIEnumLookupAttribute : AllarenUILookupAttribute
{
    private readonly Type _enumType;

    private bool IsMultiple { get; set; }

    public UIEnumLookupAttribute(Type enumType)
    {
        if (enumType == typeof(EOrderType))
        {
            throw new Exception("Use [AllarenUIDictionary(AllarenDictionaryType.EnabledOrderType)]");
        }

        _enumType = enumType;
    }

    public override IItemLookup GetItemLookup() => new EnumDictionaryVM(_enumType) { IsMultipleSelectMode = IsMultiple };
}
