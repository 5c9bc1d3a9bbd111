namespace FenraNix.UI.ComponentModel;

/// <summary>
/// The context a data source is shown in: its owner, the converter of the platform and data kept for it by key.
/// </summary>
public interface IDataSourceContext
{
    object Owner { get; }
    object DataSource { get; }
    ITypeConverter TypeConverter { get; }
    object this[object key] { get; set; }
}
