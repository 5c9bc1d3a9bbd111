/*
 * Exposes built-in 16x16 icons as UIResourceImage objects. Each one is built from
 * typeof(UIPlatform) and a full embedded-resource name under the Icons folder.
 */
namespace FenraNix.UI.Resources
{
    internal static class InternalIcons
    {
        private const string Namespace = "FenraNix.UI.Resources.Icons.";

        /// <summary>
        /// These expression-bodied getters build a new UIResourceImage on every read instead of
        /// returning a cached one. Any resource name changed here must match the embedded file's
        /// full name exactly.
        /// </summary>
        public static UIResourceImage PrimaryKey => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.primarykey_16x16.png");
        public static UIResourceImage ForeignKey => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.foreignkey_16x16.png");

        public static UIResourceImage BooleanType => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.type_boolean_16x16.png");
        public static UIResourceImage NumericType => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.type_number_16x16.png");
        public static UIResourceImage StringType => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.type_string_16x16.png");
        public static UIResourceImage TimeType => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.type_time_16x16.png");
        public static UIResourceImage IconType => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.typ_icon_16x16.png");
        public static UIResourceImage UnknownType => new UIResourceImage(typeof(UIPlatform), "FenraNix.UI.Resources.Icons.template.png");
    }
} 
