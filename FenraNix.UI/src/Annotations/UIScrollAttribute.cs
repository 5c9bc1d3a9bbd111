/*
 * Marker attribute with no members beyond its UIAttribute base.
 */
namespace FenraNix.UI.Annotations
{
    public class UIScrollAttribute : UIAttribute
    {
    }
}
