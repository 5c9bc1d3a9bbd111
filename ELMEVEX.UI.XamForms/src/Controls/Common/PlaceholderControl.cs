/*
 * Makes an empty Xamarin.Forms View act as a placeholder control, exposing a layout and visual
 * info object built from itself and raising VisibleChanged when IsVisible changes.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Common
{
	public class PlaceholderControl : View, IPlaceholderControl
	{
		private readonly IControlLayout m_controlInfo;

		public PlaceholderControl()
		{
			m_controlInfo = new XamFormsControlInfo(this);
		}

		public IControlVisualController VisualController => m_controlInfo;

		public IControlLayout GetControlInfo()
		{
			return m_controlInfo;
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			// VisibleChanged fires before the base call raises PropertyChanged, so its handlers
			// run ahead of other listeners.
			if (propertyName == "IsVisible") VisibleChanged?.Invoke(this, EventArgs.Empty);

			base.OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// Lets code in this assembly raise VisibleChanged without an IsVisible change.
		/// </summary>
		internal void OnVisibleChanged()
		{
			VisibleChanged?.Invoke(this, EventArgs.Empty);
		}
		
		public object Tag { get; set; }
		public event EventHandler VisibleChanged;
	}
}
