// Stands in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity (Xamarin.Forms.Platform.Android.dll): the activity
// that holds a Xamarin.Forms Application. The app's lifecycle follows the activity's (Start on the first OnStart, Sleep
// on OnStop, Resume on the next OnStart), the main page appears (a new one drops the modal pages, as the platform's
// SetPage does), and the back key goes to the top page (a modal page first) before it finishes the activity.
using System.ComponentModel;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android;

public class FormsAppCompatActivity : AppCompatActivity
{
    private Application _application;
    private Page _shownPage;
    private bool _started;
    private bool _stopped;

    public static int ToolbarResource { get; set; }
    public static int TabLayoutResource { get; set; }

    protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

    protected void LoadApplication(Application application)
    {
        if (_application != null)
            _application.PropertyChanged -= Application_PropertyChanged;
        _application = application ?? throw new System.ArgumentNullException(nameof(application));
        Application.SetCurrentApplication(application);
        application.PropertyChanged += Application_PropertyChanged;
        ShowMainPage();
    }

    protected override void OnStart()
    {
        base.OnStart();
        if (!_started)
        {
            _started = true;
            _application?.SendStart();
        }
        else if (_stopped)
        {
            _stopped = false;
            _application?.SendResume();
        }
    }

    protected override void OnStop()
    {
        base.OnStop();
        _stopped = true;
        _application?.SendSleep();
    }

    protected override void OnDestroy()
    {
        if (_application != null)
            _application.PropertyChanged -= Application_PropertyChanged;
        base.OnDestroy();
    }

    public override void OnConfigurationChanged(Configuration newConfig) => base.OnConfigurationChanged(newConfig);

    public override void OnBackPressed()
    {
        var mainPage = _application?.MainPage;
        var top = mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
        if (top != null && top.SendBackButtonPressed())
            return;
        base.OnBackPressed();
    }

    private static System.Collections.Generic.List<Page> ModalStack(Application application)
        => (typeof(Internals.NavigationProxy).GetField("_modalStack", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            ?.GetValue(application.NavigationProxy) as System.Lazy<System.Collections.Generic.List<Page>>)?.Value;

    private void Application_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Application.MainPage))
            ShowMainPage();
    }

    private void ShowMainPage()
    {
        var page = _application?.MainPage;
        if (page == _shownPage)
            return;
        _shownPage?.SendDisappearing();
        // A new main page takes the platform's navigation model afresh: the modal pages above the old one are gone.
        if (_shownPage != null && page != null)
            ModalStack(_application)?.Clear();
        _shownPage = page;
        page?.SendAppearing();
    }
}
