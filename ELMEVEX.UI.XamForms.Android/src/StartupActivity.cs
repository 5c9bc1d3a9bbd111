/*
 * Splash activity that shows the splash layout, then initializes Xamarin.Forms, maps and the
 * platform on a background task started by the first OnResume. Subclasses hook in through
 * OnInitializing, which runs on that task, and OnInitialized, which runs afterwards on the UI
 * thread. It also subscribes to the process-wide unhandled-exception events.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Android
{
  public class StartupActivity : AppCompatActivity
  {
    private Task m_initializeTask;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
      SetContentView(Resource.Layout.Splash);

      // Created but not started here; OnResume starts it, so initialization begins only once the
      // activity is in the foreground.
      m_initializeTask = new Task(() =>
      {
        Forms.SetFlags("FastRenderers_Experimental");
        Forms.Init(this, savedInstanceState);
        Xamarin.FormsMaps.Init(this, savedInstanceState);

        XamFormsAndroidPlatform.Initialize(this);
        OnInitializing();
      });

      // The scheduler is captured on the UI thread in OnCreate, so OnInitialized runs there; with
      // default options the continuation also runs when initialization threw.
      m_initializeTask.ContinueWith(t => OnInitialized(),
        TaskScheduler.FromCurrentSynchronizationContext());

      global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser +=
        AndroidEnvironmentOnUnhandledExceptionRaiser;
      AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
      TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
    }

    protected override void OnResume()
    {
      base.OnResume();
      if (m_initializeTask != null)
      {
        var task = m_initializeTask;
        // The field is cleared before Start, so later resumes skip it; starting an already started
        // task would throw.
        m_initializeTask = null;
        task.Start();
      }
    }

    protected virtual void OnInitializing()
    {
    }

    protected virtual void OnInitialized()
    {
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
    }

    private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
    {
    }

    private static void AndroidEnvironmentOnUnhandledExceptionRaiser(object sender,
      RaiseThrowableEventArgs raiseThrowableEventArgs)
    {
      // Marks every exception raised through the Android environment as handled, so it is not
      // raised further to the runtime.
      raiseThrowableEventArgs.Handled = true;
    }
  }
}
