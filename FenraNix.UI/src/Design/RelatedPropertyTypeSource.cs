namespace FenraNix.UI.Design;

/// <summary>
/// Where the type of a related property (named by an attribute property) comes from.
/// </summary>
public enum RelatedPropertyTypeSource
{
    None,
    Type,
    DataSource,
    CollectionType,
    CollectionItemType,
    RootProperty,
    RootPropertyItem,
    RootPropertyItems,
}
