namespace FenraNix.UI;

/// <summary>
/// Where a website is opened: the default place of the platform (an inner web view where there is one) or the browser.
/// </summary>
public enum UIOpenWebsiteTarget
{
    Default,
    Browser,
}
