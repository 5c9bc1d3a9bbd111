/*
 * Profile-keyed notification shortcuts, tagging with "profile_{id}" (profile 7 gives "profile_7"),
 * and a color-to-hex converter.
 */
using System.Drawing;

namespace TalteZa.Device.Helpers
{
    public static class Extensions
    {
        public static NotificationBuilder Build(this NotificationsHelper helper, int profileId, NotificationKind kind,
            string title, string content)
        {
            return helper.Build($"profile_{profileId}", kind, title, content);
        }

        public static void Close(this NotificationsHelper helper, int profileId, NotificationKind kind)
        {
            helper.Close($"profile_{profileId}", (int) kind);
        }

        /// <summary>
        /// Alpha is dropped; each channel becomes two uppercase hex digits, so R255 G0 B128 gives
        /// "#FF0080".
        /// </summary>
        public static string ToHex(this Color color) => "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
    }
}
