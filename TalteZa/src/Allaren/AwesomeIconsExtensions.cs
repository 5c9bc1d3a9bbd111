/*
 * An extension method that maps eight of the platform's default icon slots to Font Awesome names
 * from AwesomeIcons. nameof keeps each slot key in step with its UIPlatformIcons member, so a
 * rename there carries over here.
 */
using FenraNix.UI;

namespace Allaren
{
    /// <summary>
    /// Gives the platform's default icons (add, save, edit, ...) the app's Font Awesome icons.
    /// </summary>
    public static class AwesomeIconsExtensions
    {
        public static void SetAwesomeIcons(this UIPlatformIcons icons)
        {
            icons.SetIcon(nameof(UIPlatformIcons.Add), AwesomeIcons.Plus);
            icons.SetIcon(nameof(UIPlatformIcons.Save), AwesomeIcons.Save);
            icons.SetIcon(nameof(UIPlatformIcons.Edit), AwesomeIcons.Edit);
            // Remove gets the trash icon and Clear the times-circle icon; slots not listed here
            // are not touched by this method.
            icons.SetIcon(nameof(UIPlatformIcons.Remove), AwesomeIcons.Trash);
            icons.SetIcon(nameof(UIPlatformIcons.Clear), AwesomeIcons.TimesCircle);
            icons.SetIcon(nameof(UIPlatformIcons.ContentCopy), AwesomeIcons.Clone);
            icons.SetIcon(nameof(UIPlatformIcons.Check), AwesomeIcons.Check);
            icons.SetIcon(nameof(UIPlatformIcons.Warning), AwesomeIcons.ExclamationTriangle);
        }
    }
}
