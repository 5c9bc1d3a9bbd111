/*
 * Maps platform queries to Xamarin.Forms: device idiom, runtime platform (anything other than iOS
 * is reported as Android), confirmation dialogs, image sources and, through XamApplication, the
 * active view model and startup navigation.
 */
using System;
using Allaren.Framework;
using Allaren.Utils;
using ELMEVEX.UI.XamForms.App;
using Xamarin.Forms;

namespace TalteZa.XamForms
{
    public abstract class VendoXamAppPlatform : VendoAppPlatform
    {
        public Application App => Application.Current;

        public override bool IsPhoneDevice => Xamarin.Forms.Device.Idiom == TargetIdiom.Phone;

        public override VendoAppPlatformTypes PlatformType => Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? VendoAppPlatformTypes.Ios : VendoAppPlatformTypes.Android;

        /// <summary>
        /// Returns null, or false for navigation, when the current application is not a
        /// XamApplication.
        /// </summary>
        public override object ActiveViewModel => (App as XamApplication)?.ActiveViewModel;

        public override bool NavigateToStartupPage() => (App as XamApplication)?.NavigateToStartupPage() ?? false;

        public async override System.Threading.Tasks.Task<bool> ShowConfirmation(string title, string message)
            => await App.MainPage.DisplayAlert(title, message, "Tak", "Nie");

        public override object ImageFromBase64(string base64, string name = null)
        {
            // Decodes eagerly, so invalid base64 throws FormatException here; the factory wraps
            // the same bytes in a new stream on each call, so the image can be reloaded.
            var imageData = Convert.FromBase64String(base64);
            return ImageSource.FromStream(() => new System.IO.MemoryStream(imageData));
        }

        public override object ImageFromFile(string fileName)
            => ImageSource.FromFile(fileName);
    }
}
