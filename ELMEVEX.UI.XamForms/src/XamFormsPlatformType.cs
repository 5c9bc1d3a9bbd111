/*
 * Names the targets a XamFormsPlatform reports through its Type property.
 */
namespace ELMEVEX.UI.XamForms
{
    public enum XamFormsPlatformType
    {
        Android,
        Ios,
        Native
    }
}
