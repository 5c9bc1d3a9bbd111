using System;
using ELMEVEX.UI.Desktop.Controls;
using ELMEVEX.UI.Desktop.Controls.Common;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Common
{
	public class SearchBarControl : SearchBar, ISearchBarControl
	{
		private readonly IControlLayout m_controlInfo;

		public SearchBarControl()
		{
			m_controlInfo = new XamFormsControlInfo(this);
			TextChanged += (s, e) =>
			{
				ValueChanged?.Invoke(this, e);
			};
			HeightRequest = 50;
		}
		
		public IControlLayout GetControlInfo()
		{
			return m_controlInfo;
		}
		
		public object Tag { get; set; }
		
		public string Value
		{
			get => Text;
			set => Text = value;
		}
		
		public event EventHandler ValueChanged;
	}
}
