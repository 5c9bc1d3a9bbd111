using System;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Controls.Menus;
using TalteZa.Tests.XamForms;
using Xamarin.Forms;

namespace TalteZa.Tests.App.Jobs
{
    /// <summary>Runs a job on the Forms platform of the tests, the way the user does it: the window a command opens is
    /// found as the app context's last open window, and it is closed by the window commands its Ok/Cancel buttons run.</summary>
    internal static class JobHost
    {
        public static T Run<T>(Func<Task<T>> job) => XamFormsTestHost.Current.Run(async () =>
        {
            _ = new Application();
            return await job();
        });

        private static object Active() => Model(UIAppContext.Current?.WindowManager.Windows.LastOrDefault(x => !x.IsClosed));

        private static object Model(FenraNix.UI.Windows.IWindowHandle window)
        {
            var model = window?.ViewContext?.Model ?? window?.Model;
            return model is UIModelContext context ? context.Model : model;
        }

        /// <summary>The model of the active window once it is one of <typeparamref name="T"/> (and the one <paramref name="match"/> asks for).</summary>
        public static Task<T> Shown<T>(Func<T, bool> match = null) where T : class
            => XamFormsTestHost.WaitFor(() => Active() is T model && (match == null || match(model)) ? model : null);

        /// <summary>Closes the window as its back button does.</summary>
        public static async Task Close(object model)
        {
            await UIManager.ExecuteAsync(model, UICommand.RequestCancel());
            await XamFormsTestHost.WaitFor(() => Active() == model ? null : model);
        }

        /// <summary>Waits until the model's window is closed (by a command of its own).</summary>
        public static Task Closed(object model)
            => XamFormsTestHost.WaitFor(() => UIAppContext.Current.WindowManager.Windows.Any(x => !x.IsClosed && Model(x) == model) ? null : model);

        /// <summary>Waits for what the window's callback does after it closed (a list refreshed).</summary>
        public static Task Until(Func<bool> condition) => XamFormsTestHost.WaitFor(() => condition() ? (object)true : null);

        /// <summary>Presses the window's Ok: validation, the controllers' OnAccept, closing, and the caller's callback.</summary>
        public static async Task Ok(object model)
        {
            await UIManager.ExecuteAsync(model, UICommand.RequestOk());
            await XamFormsTestHost.WaitFor(() => Active() == model ? null : model);
            if (ErrorShown() is { } error)
                throw new InvalidOperationException("The app showed an error: " + error);
        }

        /// <summary>The message of the app's error window (its exception box) once it shows; the window is closed as its back
        /// button does.</summary>
        public static async Task<string> Error()
        {
            var message = await XamFormsTestHost.WaitFor(ErrorShown);
            await Close(Active());
            return message;
        }

        private static string ErrorShown()
            => Active() is { } shown && shown.GetType().Name == "ExceptionBoxViewModel" ? (string)shown.GetType().GetProperty("Message")?.GetValue(shown) : null;

        /// <summary>The active window's menu as the window shows it (its buttons and the popup's items); none while it is built.</summary>
        public static MenuSourceButton[] Menu()
        {
            var active = UIAppContext.Current?.WindowManager.Windows.LastOrDefault(x => !x.IsClosed);
            var window = active?.GetType().GetProperty("Window")?.GetValue(active);
            var menu = window?.GetType().GetProperty("MenuController")?.GetValue(window) as MenuController;
            return menu?.MergedMenu?.Sections.SelectMany(x => x.Items).OfType<MenuSourceButton>().ToArray() ?? Array.Empty<MenuSourceButton>();
        }
    }
}
