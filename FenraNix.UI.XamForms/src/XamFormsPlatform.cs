/*
 * Abstract base of the Xamarin.Forms UI platform. A subclass supplies the platform type and the
 * synchronization context and sets the static Instance; IsInitialized reports whether Instance is
 * set. Initialization hooks image handling into the shared utilities, sets up the app context and
 * turns off animations. The remaining overrides give the framework Forms-specific managers,
 * factories, resolvers and builders.
 */
using Rg.Plugins.Popup;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using FenraNix.UI.Controls;
using FenraNix.UI.Design;
using FenraNix.UI.Runtime;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls;
using FenraNix.UI.XamForms.Design;
using FenraNix.UI.XamForms.DynamicView;
using FenraNix.UI.XamForms.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ExportFontAttribute = Xamarin.Forms.ExportFontAttribute;

namespace FenraNix.UI.XamForms
{
    public abstract class XamFormsPlatform : UIPlatform
    {
        public abstract XamFormsPlatformType Type { get; }
        protected abstract SynchronizationContext GetSynchronizationContext();

        public static bool IsInitialized => Instance != null;
        public static XamFormsPlatform Instance { get; protected set; }

        public override UIPlatformKind Kind => UIPlatformKind.MobileAndDesktop;
        /// <summary>
        /// Combines a fixed prefix with the inherited SystemName.
        /// </summary>
        public override string Name => "XamForms-" + SystemName;

        public double ScreenWidth { get; set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Any type assignable to ImageSource counts as an image, and embedded images load
            // through ImageSource.FromResource, which takes the resource name before the assembly.
            UIPlatformUtils.IsImageType = x => typeof(ImageSource).IsAssignableFrom(x);
            UIPlatformUtils.GetImageFromEmbeddedResource = (assembly, name) => ImageSource.FromResource(name, assembly);

            // The app context is set up with the subclass's synchronization context;
            // GetCurrentAppContext forwards to the same XamFormsAppContext type.
            XamFormsAppContext.InitializeAppContext(this, GetSynchronizationContext());
            Xamarin.Forms.Device.SetFlags(new[] { "DisableAnimations" });
        }

        protected override UIAppContext GetCurrentAppContext(bool forPost) => XamFormsAppContext.GetCurrentAppContext(forPost);

        protected override ControlManager CreateControlManager() => new XamFormsControlManager();
        protected override UIThemeManager CreateThemeManager() => new XamThemeManager();
        protected override ControlFactory CreateControlFactory() => new XamFormsControlFactory();

        protected override IMessageHandler CreateDefaultMessageHandler() => new XamFormsDefaultMessageHandler();


        protected internal override DynamicViewSection CreateDynamicViewSection() => new XamFormsDynamicViewSection();
        protected internal virtual string GetDefaultAppTitle() => null;

        protected internal override void RegisterFont(System.Reflection.Assembly assembly, string attributeFontName, string attributeFontPath)
        {
            // The font path becomes the export path and the given name becomes its alias, so the
            // font can be referred to by that name.
            FontRegistrar.Register(new ExportFontAttribute(attributeFontPath) { Alias = attributeFontName }, assembly);
        }

        protected override UIViewResolver CreateViewResolver() => new XamFormsViewResolver();
        protected override UIViewModelResolver CreateViewModelResolver() => new XamFormsViewModelResolver();
        protected internal override UIModelResolver CreateModelResolver() => new XamFormsModelResolver(this);
        protected override UIViewBuilder CreateViewBuilder(FenraNix.UI.Design.Views.UIView view, UIViewModelResolverSettings settings) => new XamFormsViewBuilder(view, this, settings);
    }
}
