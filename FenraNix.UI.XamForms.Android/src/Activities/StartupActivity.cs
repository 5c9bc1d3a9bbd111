using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ELMEVEX.UI.XamForms.Android.Activities
{
	/// <summary>
	/// The activity that starts the app of the newer line: it brings up Xamarin.Forms and the Android UI platform, then
	/// hands over to the app (OnStartup).
	/// </summary>
	public abstract class StartupActivity : FormsAppCompatActivity
	{
		#region Methods

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			Forms.Init(this, savedInstanceState);
			XamFormsAndroidPlatform.Initialize(this);

			OnStartup();
		}

		protected abstract void OnStartup();

		#endregion
	}
}
