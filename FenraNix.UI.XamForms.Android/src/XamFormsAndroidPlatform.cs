/*
 * Supplies the Android pieces of the Xamarin.Forms platform: the application's synchronization
 * context, theme manager, toast message handler, and view and view-model resolvers. Initialize may
 * run only once; StartupActivity calls it right after Forms.Init. It runs OnInitialize before
 * publishing the instance, then keeps the startup activity as MainActivityContext.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using ELMEVEX.UI.XamForms.Android.Themes;
using ELMEVEX.UI.XamForms.Android.Utils;
using FenraNix.UI;
using FenraNix.UI.Design;
using FenraNix.UI.Drawing;
using FenraNix.UI.Resources;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms;
using FenraNix.UI.XamForms.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android
{
    public class XamFormsAndroidPlatform : XamFormsPlatform
    {
        #region Properties

        /// <summary>
        /// The startup activity, kept as the Android context for code in this assembly.
        /// </summary>
        internal static Context MainActivityContext { get; set; }

        public override string SystemName => "Android";
        public override XamFormsPlatformType Type => XamFormsPlatformType.Android;

        #endregion
        #region Methods

        protected override SynchronizationContext GetSynchronizationContext() => global::Android.App.Application.SynchronizationContext;

        protected override UIThemeManager CreateThemeManager() => new XamAndroidThemeManager();
        protected override IMessageHandler CreateDefaultMessageHandler() => new ToastMessageHandler();
        protected override UIViewResolver CreateViewResolver() => new ELMEVEX.UI.XamForms.Android.Design.XamAndroidViewResolver();
        protected override UIViewModelResolver CreateViewModelResolver() => new ELMEVEX.UI.XamForms.Android.Design.XamAndroidViewModelResolver();

        public static void Initialize(global::Android.App.Activity startupActivity)
        {
            // A second call throws, so only the first activity's context is kept.
            if (IsInitialized)
                throw new InvalidOperationException($"{nameof(XamFormsAndroidPlatform)} has already been initialized.");

            var platform = new XamFormsAndroidPlatform();
            platform.OnInitialize();

            Instance = platform;

            MainActivityContext = startupActivity;
        }

        #endregion
    }
}
