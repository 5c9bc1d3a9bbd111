/*
 * Holds mutable resolver options as plain auto-properties with no initial values, so unset flags
 * read false, ViewLevel reads zero and object references read null.
 */
using FenraNix.UI;

// ReSharper disable once CheckNamespace
namespace FenraNix.UI.Design;

public class UIViewModelResolverSettings
{
    /// <summary>
    /// Internal, so only code inside this assembly can read or assign it.
    /// </summary>
    internal object Model { get; set; }
    public object Container { get; set; }
    public int ViewLevel { get; set; }
    public bool PartialView { get; set; }
    public bool ApplyStyles { get; set; }
    public bool ReadOnly { get; set; }
    public bool NoLabels { get; set; }
    public bool ListItem { get; set; }
    public UIWindowOptions WindowOptions { get; set; }
    public bool IsFeatureControllerResolveMode { get; set; }
}
