/*
 * Holds Font Awesome icon names as string constants. Being const, they can be used as attribute
 * arguments such as UIIcon's, since attributes accept only constants.
 */
namespace Allaren
{
    /// <summary>
    /// Names of Font Awesome icons, as [UIIcon(AwesomeIcons.Star, "Yellow")] and the app's images take them.
    /// </summary>
    public static class AwesomeIcons
    {
        /// <summary>
        /// The values are kebab-case: each capital in a member name starts a new lowercase word.
        /// CalendarAlt becomes calendar-alt, and ArrowsAltH becomes arrows-alt-h.
        /// </summary>
        public const string ArrowsAltH = "arrows-alt-h";
        public const string Building = "building";
        public const string CalendarAlt = "calendar-alt";
        public const string CalendarTimes = "calendar-times";
        public const string CarSide = "car-side";
        public const string Check = "check";
        public const string CheckSquare = "check-square";
        public const string Clock = "clock";
        public const string Clone = "clone";
        public const string Edit = "edit";
        public const string ExclamationTriangle = "exclamation-triangle";
        public const string Filter = "filter";
        public const string FlagAlt = "flag-alt";
        public const string Globe = "globe";
        public const string Hammer = "hammer";
        public const string Phone = "phone";
        public const string Plus = "plus";
        public const string ProjectDiagram = "project-diagram";
        public const string Save = "save";
        public const string ShieldCheck = "shield-check";
        public const string Star = "star";
        public const string TimesCircle = "times-circle";
        public const string TimesHexagon = "times-hexagon";
        public const string TimesSquare = "times-square";
        public const string Trash = "trash";
        public const string User = "user";
    }
}
