namespace FenraNix.UI.Design;

/// <summary>
/// Changes a control the view builder created for a member (named by UIExtensionAttribute).
/// </summary>
public interface IUIViewExtension
{
    void ApplyExtension(object control);
}
