/*
 * Shows a value as tail-truncated label text. Setting Value recomputes the shown text and, unless
 * a link was set explicitly, takes a link from the link provider. The shown text is
 * CustomDisplayText if set, else the display provider's name for the value, else a default display
 * provider's name.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Common;
using FenraNix.Utils;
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
			// AutoSize reports whether the horizontal layout expands, and assignments to it are
			// ignored.
			get => HorizontalOptions.Expands;
			set {}
		}
		
		#region IStaticControl

		UIAlignment IStaticControl.VerticalTextAlignment
		{
			get => ((ILabelControl)this).VerticalTextAlignment;
			set => ((ILabelControl)this).VerticalTextAlignment = value;
		}

		UIAlignment IStaticControl.HorizontalTextAlignment
		{
			get => ((ILabelControl)this).HorizontalTextAlignment;
			set => ((ILabelControl)this).HorizontalTextAlignment = value;
		}

		public object Value
		{
			get => _value;
			set
			{
				// This compares references, so two boxed copies of the same number count as a
				// change.
				if (_value == value) return;
				
				_value = value;
				RefreshPlainText();
				if (_linkValue == null && LinkProvider != null)
					base.LinkValue = LinkProvider.GetLink(value);

				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public override object LinkValue
		{
			get => base.LinkValue;
			set
			{
				// _linkValue keeps an explicitly set link, so later Value changes don't replace it
				// with a provider link; setting it to null allows provider links again.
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
