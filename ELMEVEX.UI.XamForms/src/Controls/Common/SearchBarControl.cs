/*
 * Adapts a Xamarin.Forms SearchBar to the search bar control interface, mapping Value onto Text
 * and passing every text change on as ValueChanged.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Common
{
	public class SearchBarControl : SearchBar, ISearchBarControl
	{
		private readonly IControlLayout m_controlInfo;

		public SearchBarControl()
		{
			m_controlInfo = new XamFormsControlInfo(this);
			// The TextChangedEventArgs are passed on unchanged as the ValueChanged args, with this
			// control as sender.
			TextChanged += (s, e) =>
			{
				ValueChanged?.Invoke(this, e);
			};
			HeightRequest = 50;
		}
		
		public IControlVisualController VisualController => m_controlInfo;

		public IControlLayout GetControlInfo()
		{
			return m_controlInfo;
		}
		
		public object Tag { get; set; }
		public IControl TargetControl { get; set; }
		
		public string Value
		{
			get => Text;
			set => Text = value;
		}
		
		public event EventHandler ValueChanged;
	}
}
