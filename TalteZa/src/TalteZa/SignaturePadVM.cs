/*
 * Lets the user draw a signature and return it as Base64-encoded PNG text. The signature pad
 * control is bound through attributes on AccessObject, with caption, clear text and colours taken
 * from this view model. The colours come from the current theme. Confirm rejects a blank pad,
 * encodes the image into SignatureBase64 and closes the view with a true result. The opener reads
 * SignatureBase64 after the view closes. CanConfirm enables the action only while the pad has
 * strokes.
 */
using System;

using Xamarin.Forms;

using ELMEVEX.UI;
using ELMEVEX.UI.XamForms;
using ELMEVEX.UI.Attributes;

using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;
using TalteZa.SignaturePad;
using TalteZa.Device;

using SignaturePad.Forms;

namespace TalteZa
{
	[UIController]
	[UINavigationMenu("Confirm")]
	public class SignaturePadVM : TalteZaVM
	{
		[UILabel(Show = false)]
		[SignaturePad.SignaturePad(CaptionTextProperty = nameof(CaptionText), ClearTextProperty = nameof(ClearText), BackgroundColorProperty = nameof(BackgroundColor), ForegroundColorProperty = nameof(ForegroundColor)), UILayout(RowSizeMode = SizeMode.Fixed)]
		public SignaturePadAccessObject AccessObject { get; set; }

		[UIBrowsable(false)]
		public string SignatureBase64 { get; private set; }

		[UIBrowsable(false)]
		public string ClearText { get; set; } = "Wyczyść";

		[UIBrowsable(false)]
		public string CaptionText { get; set; } = "";
		
		[UIBrowsable(false)]
		public Color BackgroundColor
		{
			// The colour is resolved from the current theme on every read, so it follows theme
			// changes.
			get { return XamFormsTypesConverter.ToColor(UIPlatform.Current.ThemeManager.CurrentTheme.ResolveColor("@background")); }
		}

		[UIBrowsable(false)]
		public Color ForegroundColor
		{
			get { return XamFormsTypesConverter.ToColor(UIPlatform.Current.ThemeManager.CurrentTheme.ResolveColor("@primary-text")); }
		}

		public SignaturePadVM()
		{
			AccessObject = new SignaturePadAccessObject();
		}

		[UIAction]
		[UIIcon(typeof(AppIcons), "Ok")]
		public async void Confirm()
		{
			try
			{
				// A blank pad raises an exception that the catch below shows to the user, and the
				// view stays open.
				if (AccessObject.Control.IsBlank)
				{
					throw new Exception("Pole podpisu jest puste");
				}

				// The signature is stored before Close, so it is already set when the closing
				// result is seen. This method is async void, so errors after the await are
				// reported only by the catch here.
				SignatureBase64 = MediaInfo.ToBase64(await AccessObject.Control.GetImageStreamAsync(SignatureImageFormat.Png));
				VendoUIManager.Close(this, true);
			}
			catch (Exception ex)
			{
				UIManager.ShowException(this, ex);
			}
		}

		IUICommandStatus CanConfirm
		{
			// This reads the same IsBlank flag as Confirm and needs the pad control to be attached
			// to AccessObject.
			get { return UICommandStatus.CreateStatus(AccessObject.Control.IsBlank == false); }
		}

		public override string ToString()
		{
			return "Podpis";
		}
	}

}
