/*
 * Renderer for navigation pages that sets the style background color, keeps the native toolbar
 * menu in step with the Forms toolbar items, and takes over the toolbar's navigation button.
 * Toolbar items are rebuilt when the renderer is attached to the window, on each
 * "IconToolbarItem.UpdateToolbarItems" message received while it is attached, and 100ms after an
 * orientation change. The toolbar is read by reflection from the private "_toolbar" field of
 * NavigationPageRenderer and re-hooked after every layout and configuration change. A navigation
 * click either pops the page, unless the current ContentPageControl handles it, or opens the
 * master pane of a parent MasterDetailPage.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ELMEVEX.UI.XamForms.Controls.Panels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
    public class XamNavigationPageRenderer : NavigationPageRenderer, global::Android.Views.View.IOnClickListener
    {
        /// <summary>
        /// Declared dynamic because the toolbar comes from reflection, so its methods are bound at
        /// runtime.
        /// </summary>
        private dynamic _toolbar;
        /// <summary>
        /// Holds the last orientation seen, starting as portrait, so the first switch to landscape
        /// triggers a rebuild.
        /// </summary>
        private global::Android.Content.Res.Orientation _orientation = global::Android.Content.Res.Orientation.Portrait;

        public XamNavigationPageRenderer (Context context) : base (context) {}

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            // Styles only when the first element is attached, not when an element is replaced or
            // removed.
            if (e.OldElement != null || Element == null) return;
            SetBackgroundColor(XamFormsTypesConverter.ToColor(UIStyleManager.BackgroundColor).ToAndroid());
        }

        protected override void OnAttachedToWindow()
        {
            // The subscription is removed in OnDetachedFromWindow, so messages are handled only
            // while the renderer is attached.
            MessagingCenter.Subscribe<object>(this, "IconToolbarItem.UpdateToolbarItems", OnUpdateToolbarItems, null);
            OnUpdateToolbarItems(this);
            base.OnAttachedToWindow();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            MessagingCenter.Unsubscribe<object>(this, "IconToolbarItem.UpdateToolbarItems");
        }

        protected override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            UpdateBackButton();
            if (newConfig.Orientation != _orientation)
            {
                _orientation = newConfig.Orientation;
                // Returning false makes the timer fire only once.
                Device.StartTimer(TimeSpan.FromMilliseconds(100), () => { OnUpdateToolbarItems(this); return false; });
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // Runs after every layout; detaching first clears the listener on any toolbar held
            // from before.
            UpdateBackButton();
        }

        void OnUpdateToolbarItems(object sender)
        {
            var page = this.Element;
            if (page == null) return;
            page.UpdateToolbarItems(this);
        }

        void UpdateBackButton()
        {
            DetachBackButton();
            AttachBackButton();
        }

        private void AttachBackButton()
        {
            try
            {
                // If the field does not exist, the null-conditional skips GetValue and _toolbar
                // stays null.
                var toolbarField = typeof(NavigationPageRenderer).GetField("_toolbar", BindingFlags.Instance | BindingFlags.NonPublic);
                _toolbar = toolbarField?.GetValue(this);
                if (_toolbar != null) _toolbar.SetNavigationOnClickListener(this);
            }
            catch(Exception e)
            {
                // A failure is only logged, and the navigation button keeps its default handling.
                Debug.WriteLine("Can't get toolbar with error: " + e.Message);
            }

        }
        private void DetachBackButton()
        {
            if (_toolbar != null)
            {
                // Clearing the listener stops the toolbar from calling back into this renderer.
                _toolbar.SetNavigationOnClickListener(null);
                _toolbar = null;
            }
        }

        void global::Android.Views.View.IOnClickListener.OnClick(global::Android.Views.View v)
        {
            if (Element.StackDepth > 1)
            {
                // The current page can return true to cancel the pop.
                if (Element.CurrentPage is ContentPageControl) if (((ContentPageControl)Element.CurrentPage).OnNavigationBackButtonPressed()) return;
                Element.PopAsync();
            }
            else
            {
                if (Element.Parent is MasterDetailPage) ((MasterDetailPage)Element.Parent).IsPresented = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches only on an explicit dispose.
            if (disposing) DetachBackButton();
            base.Dispose(disposing);
        }
    }
}
