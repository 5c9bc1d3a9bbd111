namespace FenraNix.UI.Components;

/// <summary>
/// Gives the link (an address, a command result, a model to open) of an object shown as a link.
/// </summary>
public interface ILinkProvider
{
    object GetLink(object obj);
}
