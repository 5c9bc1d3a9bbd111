using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Controls;

/// <inheritdoc />
public class WebControlSettings : UIControlSettings
{
    /// <inheritdoc />
    protected internal override bool IsFullViewControl() => true;


    /// <summary>
    /// Source type.
    /// </summary>
    public Annotations.UIWebSourceType SourceType { get; set; }
    /// <summary>
    /// Base url.
    /// </summary>
    public string? BaseUrl { get; set; }
    /// <summary>
    /// Base url member.
    /// </summary>
    public IPropertyDescriptor? BaseUrlMember { get; set; }
    /// <summary>
    /// Script object.
    /// </summary>
    public IPropertyDescriptor? ScriptObjectMember { get; set; }
    /// <summary>
    /// Allow navigation to new urls.
    /// </summary>
    public bool AllowNavigation { get; set; }
}
