namespace TalteZa.XamAndroid
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.2.0.155")]
    public partial class Resource
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        // The ids of the resources under TalteZa.Android/Resources that the code names (aapt's numbering: type, then entry).
        public partial class Drawable
        {
            // aapt resource value: 0x7F020000
            public const int icon = 2130837504;

            private Drawable()
            {
            }
        }

        public partial class Id
        {
            // aapt resource value: 0x7F050000
            public const int toolbar = 2131034112;

            private Id()
            {
            }
        }

        public partial class Layout
        {
            // aapt resource value: 0x7F030000
            public const int Splash = 2130903040;

            // aapt resource value: 0x7F030001
            public const int Tabs = 2130903041;

            // aapt resource value: 0x7F030002
            public const int Toolbar = 2130903042;

            private Layout()
            {
            }
        }

        public partial class Style
        {
            // aapt resource value: 0x7F040000
            public const int VendoSplashScreen = 2130968576;

            // aapt resource value: 0x7F040001
            public const int VendoTheme = 2130968577;

            private Style()
            {
            }
        }
    }
}
