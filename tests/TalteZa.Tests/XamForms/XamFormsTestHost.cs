using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Hosting;
using ELMEVEX.UI.XamForms;
using ELMEVEX.Utils;
using FenraNix.UI.XamForms;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.XamForms
{
    [CollectionDefinition(nameof(XamFormsTestHost), DisableParallelization = true)]
    public sealed class XamFormsTestCollection { }

    /// <summary>
    /// The Forms platform of the tests: Xamarin.Forms set up by the Android stand-in's Forms.Init, one UI thread, and
    /// FenraNix.UI.XamForms initialized on it with a phone's screen width (the Android app's XamFormsAndroidPlatform does
    /// the same on a device).
    /// </summary>
    internal sealed class XamFormsTestHost : XamFormsPlatform
    {
        private static readonly Lazy<XamFormsTestHost> s_host = new Lazy<XamFormsTestHost>(() => new XamFormsTestHost());
        private readonly UiThread _ui;

        public static XamFormsTestHost Current => s_host.Value;

        public override XamFormsPlatformType Type => XamFormsPlatformType.Android;
        public override string SystemName => "Test";
        protected override SynchronizationContext GetSynchronizationContext() => _ui;

        private XamFormsTestHost()
        {
            _ui = UiThread.Start("xamforms-tests");
            // Work an earlier test posted may outlive its profile (a list refreshed after its card closed): its exception is
            // written out instead of ending the whole run, as the app's own handler (013) does on a device.
            Java.Lang.Thread.DefaultUncaughtExceptionHandler ??= new LoggedExceptions();
            _ui.Invoke(() =>
            {
                Xamarin.Forms.Forms.Init(global::Android.App.Application.Context, null);
                OnInitialize();
                Instance = this;
                ScreenWidth = 360;
            });
        }

        private sealed class LoggedExceptions : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
        {
            public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e) => Console.Error.WriteLine("[ui thread] " + (e.InnerException ?? e));
        }

        /// <summary>Runs the action on the UI thread and waits for it (and for the work it posts) to end.</summary>
        public T Run<T>(Func<Task<T>> action)
        {
            var result = new TaskCompletionSource<T>();
            _ui.Post(async _ =>
            {
                try { result.SetResult(await action()); }
                catch (Exception e) { result.SetException(e); }
            }, null);
            if (!result.Task.Wait(TimeSpan.FromSeconds(20)))
                throw new TimeoutException();
            return result.Task.Result;
        }
        public void Run(Func<Task> action) => Run(async () => { await action(); return true; });

        /// <summary>Waits on the UI thread until the condition holds (the view is built in the background), up to 20 s.</summary>
        public static async Task<T> WaitFor<T>(Func<T> value) where T : class
        {
            for (var i = 0; i < 800; i++)
            {
                var result = value();
                if (result != null)
                    return result;
                await Task.Delay(25);
            }
            throw new TimeoutException();
        }

        /// <summary>Lets the page show alerts as a device platform does (it marks its pages as rendered) and answers them.</summary>
        public static List<Xamarin.Forms.Internals.AlertArguments> AnswerAlerts(Page page, bool answer)
        {
            var alerts = new List<Xamarin.Forms.Internals.AlertArguments>();
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(alerts, Page.AlertSignalName, (p, a) => { alerts.Add(a); a.SetResult(answer); });
            foreach (var p in Descendants(page).OfType<Page>().Concat(new[] { page }))
                typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(p, true);
            return alerts;
        }

        public static IEnumerable<Element> Descendants(Element element)
            => element.Recursive<Element>(x => ((IElementController)x).LogicalChildren).Skip(1);
    }
}
