/*
 * Android subclass of the Xamarin.Forms view-model resolver that adds no behavior of its own.
 */
using FenraNix.UI.XamForms.Design;

namespace ELMEVEX.UI.XamForms.Android.Design
{
	public class XamAndroidViewModelResolver : XamFormsViewModelResolver
	{
		public XamAndroidViewModelResolver()
		{
		}
	}
}
