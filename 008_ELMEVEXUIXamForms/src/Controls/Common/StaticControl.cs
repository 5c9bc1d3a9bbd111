using System;
using ELMEVEX.UI.Desktop.Controls;
using ELMEVEX.UI.Desktop.Controls.Common;
using ELMEVEX.UI.Utils;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Common
{
	public class StaticControl : LabelControl, IStaticControl
	{
		private object _value;
		private object _linkValue;
		private string _customDisplayText;

		public StaticControl()
		{
			FontSize = 16;
			LineBreakMode = LineBreakMode.TailTruncation;
		}
		
		bool IStaticControl.AutoSize
		{
			get => HorizontalOptions.Expands;
			set {}
		}
		
		#region IStaticControl

		VerticalAlignment IStaticControl.VerticalAlignment
		{
			get => ((ILabelControl)this).VerticalAlignment;
			set => ((ILabelControl)this).VerticalAlignment = value;
		}

		HorizontalAlignment IStaticControl.HorizontalAlignment
		{
			get => ((ILabelControl)this).HorizontalAlignment;
			set => ((ILabelControl)this).HorizontalAlignment = value;
		}

		public object Value
		{
			get => _value;
			set
			{
				if (_value == value) return;
				
				_value = value;
				RefreshPlainText();
				if (_linkValue == null && LinkProvider != null)
					base.LinkValue = LinkProvider.GetLinkData(value);

				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public override object LinkValue
		{
			get => base.LinkValue;
			set
			{
				if (_linkValue != value) base.LinkValue = _linkValue = value;
			}
		}

		public string CustomDisplayText
		{
			get => _customDisplayText;
			set
			{
				if (_customDisplayText != value)
				{
					_customDisplayText = value;
					RefreshPlainText();
				}
			}
		}
		
		#endregion

		public bool ShowBorder { get; set; }
		public event EventHandler ValueChanged;
		
		private void RefreshPlainText()
		{
			PlainText = CustomDisplayText ?? (DisplayProvider != null ? DisplayProvider.GetName(Value) : (Value == null ? null : new DefaultDisplayProvider().GetName(Value))); 
		}
	}
}
