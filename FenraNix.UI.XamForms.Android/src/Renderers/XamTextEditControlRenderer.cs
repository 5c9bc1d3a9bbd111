/*
 * Android entry renderer that applies the shared text styling and colors and maps the control's
 * keyboard enter behavior to an IME action. It also handles editor actions itself. A Next action
 * raises Completed and moves focus to the next focusable view. Go, Next with no view to move to,
 * Done and a plain Enter key are all passed to the base listener as Done.
 */
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms.Platform.Android;
using XControl = ELMEVEX.UI.XamForms.Controls.Editors.TextEditControl;
using XPlatform = Xamarin.Forms.Platform.Android.EntryRenderer;

namespace ELMEVEX.UI.XamForms.Android.Renderers
{
	public class XamTextEditControlRenderer : EntryRenderer
	{
		public XamTextEditControlRenderer(Context context) : base(context)
		{
		}

		protected override FormsEditText CreateNativeControl()
		{
			var view = base.CreateNativeControl();
			RendererHelper.Adjust(view);
			return view;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
		{
			base.OnElementChanged(e);

			RendererHelper.UpdateColors(Control, Element);

			// Removing the handler before adding it keeps a single subscription when the element
			// changes more than once.
			Control.EditorAction -= Control_EditorAction;
			Control.EditorAction += Control_EditorAction;

			SetImeAction();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == "TextColor")
				RendererHelper.UpdateColors(Control, Element);
			else if (e.PropertyName == nameof(IEditControlWithEnterBehavior.KeyboardEnterBehavior))
				SetImeAction();
		}

		private void SetImeAction()
		{
			// Elements without an enter behavior, or with the default value, leave the IME options
			// untouched.
			var behavior = (Element as IEditControlWithEnterBehavior)?.KeyboardEnterBehavior ?? default;

			if (behavior == default)
				return;

			// As coded, NewLine selects Go and Done selects Next, so fields with the Done behavior
			// advance focus in Control_EditorAction when another focusable view exists.
			if (behavior == UIKeyboardEnterBehavior.NewLine)
				Control.ImeOptions = ImeAction.Go;
			else if (behavior == UIKeyboardEnterBehavior.Done)
				Control.ImeOptions = ImeAction.Next;
		}
		private void Control_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			if (e.ActionId == ImeAction.Next)
			{
				var next = Control.FocusSearch(FocusSearchDirection.Forward);
				if (next != null)
				{
					((Xamarin.Forms.IEntryController)Element).SendCompleted();
					next.RequestFocus();
					return;
				}
			}
			// Every accepted action is forwarded with the Done action ID, whatever the original ID
			// was.
			if ((e.ActionId == ImeAction.Go || e.ActionId == ImeAction.Next || e.ActionId == ImeAction.Done) ||
				(e.ActionId == ImeAction.ImeNull && e.Event.KeyCode == Keycode.Enter))
				(this as TextView.IOnEditorActionListener).OnEditorAction(Control, ImeAction.Done, e.Event);
		}
	}
}
