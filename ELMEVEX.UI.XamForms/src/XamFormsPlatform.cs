/*
 * Base for the Xamarin.Forms UI platform. A subclass passes one instance to Initialize, which runs
 * its setup, stores it as the process-wide Instance and switches UIPlatform to it. The factory
 * overrides supply the Xamarin.Forms control manager, theme manager, control factory, image
 * provider and view generator. OnInitialize wires the image helpers, the default message and
 * exception handlers, and resolvers that look for a handler among an element's ancestors.
 */
using System;
using System.Reflection;
using ELMEVEX.Drawing;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.Design.Targets;
using ELMEVEX.UI.Desktop.Controls;
using ELMEVEX.UI.Design.Themes;
using ELMEVEX.UI.Forms.Design;
using ELMEVEX.UI.XamForms.Controls;
using ELMEVEX.UI.XamForms.Design;
using ELMEVEX.UI.XamForms.Styles;
using ELMEVEX.UI.XamForms.Utils;
using ELMEVEX.Utils;
using ELMEVEX.Utils.PlatformUtils;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms
{
    public abstract class XamFormsPlatform : UIPlatform
    {
        public abstract XamFormsPlatformType Type { get; }

        public static bool Initialized => Instance != null;

        public static XamFormsPlatform Instance { get; private set; }

        protected static void Initialize(XamFormsPlatform instance)
        {
            Guard.ArgumentNotNull(instance, "instance");
            // A second call throws even with a different instance, so only one platform can be set
            // up per process.
            if (Instance != null)
                throw new InvalidOperationException("XamFormsPlatform has already been initialized.");

            // OnInitialize runs before Instance is set, so while it runs Initialized is still
            // false and Instance is null.
            instance.OnInitialize();
            Instance = instance;
            Switch(instance);
        }

        protected override IControlManager CreateControlManager() => new XamFormsControlManager();

        protected override UIThemeManager CreateThemeManager() => new XamThemeManager();

        protected override IControlFactory CreateDefaultControlFactory() => new XamFormsControlFactory();

        protected override IImageProvider CreateDefaultImageProvider() => new XamFormsStandardImageProvider();

        protected override IUIViewGenerator CreateDefaultViewGenerator() => new XamFormsViewGenerator(this);

        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        protected internal virtual string GetDefaultAppTitle() => null;

        protected virtual void OnInitialize()
        {
            PlatformUtils.Drawing.IsImageType = x => typeof(ImageSource).GetTypeInfo().IsAssignableFrom(x.GetTypeInfo());
            PlatformUtils.Drawing.GetImageFromEmbeddedResource = (assembly, name) => ImageSource.FromResource(name, assembly);

            UIManager.DefaultMessageHandler = new XamFormsDefaultMessageHandler();
            // The two defaults are separate instances of the same handler type.
            UIManager.DefaultExceptionHandler = new XamFormsDefaultMessageHandler();
            UIMemberDisplayDescriptorProvider.Default = new StandardUIMemberDisplayDescriptorProvider();

            UIManager.ExceptionHandlerContextResolve += e =>
            {
                // Walks up the Parent chain from the context element and takes the nearest element
                // that implements the handler interface; a context that is not an Element, or a
                // chain with no such element, leaves the handler on the event args unchanged.
                for (var x = e.Context as Element; x != null; x = x.Parent)
                {
                    if (x is IExceptionHandler exceptionHandler)
                    {
                        e.ExceptionHandler = exceptionHandler;
                        break;
                    }
                }
            };
            UIManager.MessageHandlerContextResolve += e =>
            {
                for (var x = e.Context as Element; x != null; x = x.Parent)
                {
                    if (x is IMessageHandler messageHandler)
                    {
                        e.MessageHandler = messageHandler;
                        break;
                    }
                }
            };
        }
    }
}
