/*
 * Shows windows, messages, context menus, file pickers and web links through Xamarin.Forms and
 * Xamarin.Essentials, in place of the base context's handling. The first window shown becomes the
 * application's main page, and later windows are pushed modally on top of it. Each show call
 * returns a task that finishes only when that window raises Closed. One shared instance is kept in
 * a static field: InitializeAppContext must run before GetCurrentAppContext, which otherwise
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Runtime;
using FenraNix.UI.Windows;
using FenraNix.UI.XamForms.Controls.Panels;
using FenraNix.UI.XamForms.Utils;
using FenraNix.Utils;
using Xamarin.Essentials;
using EssentialsLauncher = Xamarin.Essentials.Launcher;
using FormsApplication = Xamarin.Forms.Application;

namespace FenraNix.UI.XamForms
{
    [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
    class XamFormsAppContext : UIAppContext
    {
        public FormsApplication Application => FormsApplication.Current;

        #region Ctor

        public XamFormsAppContext(UIPlatform platform, SynchronizationContext synchronizationContext)
            : base(platform, synchronizationContext)
        {
        }

        #endregion

        #region ShowAsync

        protected override Task ShowAsyncCore(IWindow window, UIWindowOptions options)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            var content = (Xamarin.Forms.Page) window.Content;
            // A MasterDetailPage is shown as it is; any other page is wrapped in a
            // NavigationPageControl.
            var containerPage = content is Xamarin.Forms.MasterDetailPage ? content : new NavigationPageControl(content);
            window.Closed += OnWindowClosed;

            var mainPage = Application.MainPage;
            // An EmptyMainPage counts as no main page, so the first real window replaces it rather
            // than stacking over it.
            if (mainPage is not null && mainPage is not EmptyMainPage)
            {
                var mainNavigation = mainPage.Navigation;
                // Only windows after the first get a CustomTitleView over the container's current
                // page.
                if (containerPage is Xamarin.Forms.NavigationPage containerNavigationPage && WindowManager.Windows.Count > 1)
                    Xamarin.Forms.NavigationPage.SetTitleView(containerNavigationPage.CurrentPage, new CustomTitleView(containerNavigationPage));
                // The push is neither animated nor awaited; the returned task tracks closing, not
                // the push.
                mainNavigation.PushModalAsync(containerPage, false);
            }
            else
                Application.MainPage = containerPage;

            return taskCompletionSource.Task;
            
            void OnWindowClosed(object s, EventArgs e)
            {
                // Unsubscribing keeps SetResult to one call, since a second call on the same
                // source would throw.
                window.Closed -= OnWindowClosed;
                taskCompletionSource.SetResult(true);
            };
        }

        #endregion

        #region ShowInfo/ShowXXX - Messages

        protected override async Task<bool?> ShowConfirmationAsyncCore(string message, bool isYesNoCancel)
        {
            if (isYesNoCancel)
                return await base.ShowConfirmationAsyncCore(message, true);

            // The alert has an empty title and only OK and Cancel buttons, so just the plain
            // confirmation is handled here.
            var result = await Application.MainPage.DisplayAlert("", message, FenraNix.UI.Platform.Resources.Strings.OK, FenraNix.UI.Platform.Resources.Strings.Cancel);
            // Cancel maps to null, not false, so callers see it as no answer.
            return result ? true : null;
        }

        #endregion

        #region ShowPopup - Windows

        protected override Task ShowContextMenuAsyncCore(object control, IList<MenuSourceItem> menuItems, string title)
        {
            // The title is not used, and the task completes at once rather than waiting for a menu
            // choice.
            ContextMenuHelper.Show(control, menuItems);
            return Task.CompletedTask;
        }

        #endregion

        #region Files

        protected override async Task<bool> RequestFileSaveAsyncCore(UIFileSaveRequest request)
        {
            var fileName = request.Source.FileName;
            var directory = FileSystem.CacheDirectory;
            // Only the file name is kept, e.g. "docs/report.pdf" becomes "report.pdf" in the cache
            // directory; File.Create overwrites a file already there.
            var destination = Path.GetFileName(fileName);
            var filePath = Path.Combine(directory, destination);

            using (var fileStream = File.Create(filePath))
            using (var stream = await request.Source.GetContentStreamAsync())
                await stream.CopyToAsync(fileStream);

            // The share sheet offers the cached copy; true is returned whatever the user does with
            // it.
            await Share.RequestAsync(new ShareFileRequest(new ShareFile(filePath)));
            return true;
        }

        protected override async Task<UIFileSource> RequestRequestFileSelectAsyncCore(UIFileSelectRequest request)
        {
            var result = await FilePicker.PickAsync(new PickOptions { PickerTitle = request.Title });
            // A cancelled picker gives null, and the request's action is then not run.
            if (result == null)
                return null;

            var source = new UIFileSource(result.FullPath);
            // The request's action runs on the picked file before the source is returned.
            await request.Action(source);
            return source;
        }

        protected override async Task<string> SelectFileAsyncCore(string filter, string fileName, string title)
        {
            // The filter and the suggested file name are not passed to the picker.
            var result = await FilePicker.PickAsync(new PickOptions { PickerTitle = title });
            return result?.FullPath;
        }

        protected override async Task<string[]> SelectFilesAsyncCore(string filter, string initialDirectory, string title)
        {
            var result = await FilePicker.PickMultipleAsync(new PickOptions { PickerTitle = title });
            return result?.Select(x => x.FullPath).ToArray();
        }

        // A phone has no save-as or folder dialog: files are saved to the app's cache and shared (RequestFileSaveAsyncCore).
        protected override Task<string> SelectNewFileAsyncCore(string filter, string fileName, string title) => Task.FromResult(Path.Combine(FileSystem.CacheDirectory, Path.GetFileName(fileName ?? "file")));
        /// <summary>
        /// Both arguments are ignored; the app data directory is always returned.
        /// </summary>
        protected override Task<string> SelectDirectoryAsyncCore(string directory, string description) => Task.FromResult(FileSystem.AppDataDirectory);

        protected override Task OpenWebsiteAsyncCore(string address, UIOpenWebsiteTarget target)
        {
            // Only the Browser target goes to the system launcher; every other target uses the
            // base handling.
            if (target == UIOpenWebsiteTarget.Browser)
                return EssentialsLauncher.OpenAsync(address);
            
            return base.OpenWebsiteAsyncCore(address, target);
        }

        #endregion

        #region Static

        static XamFormsAppContext s_mainAppContext;

        internal static UIAppContext GetCurrentAppContext(bool forPost)
        {
            // forPost does not change the result; the one context from InitializeAppContext is
            // returned.
            return s_mainAppContext;
        }
        internal static XamFormsAppContext InitializeAppContext(XamFormsPlatform platform, SynchronizationContext context)
        {
            return s_mainAppContext = new XamFormsAppContext(platform, context);
        }

        #endregion
    }
}
