using Xamarin.Forms;
using ELMEVEX.UI.XamForms.Controls.Common;

namespace ELMEVEX.UI.XamForms.Controls.Panels
{
	/// <summary>
	/// Контрол группировки элементов управления.
	/// </summary>
	public class GroupPanelControl : StackLayout, Desktop.Controls.Panels.IGroupPanelControl
	{
		private readonly Desktop.Controls.IControlLayout m_controlInfo;

		object Desktop.Controls.IContentControl.Content { get { return Content; } set { Content = (View)value; } }

		internal Label Label { get; }

		internal StackLayout ButtonsContainer { get; }

		/// <summary>
		/// Может содержать любые данные, ассоциированные с данным объектом.
		/// </summary>
		public object Tag { get; set; }

		// в десктопной версии этой опции нет
		public bool ShowBorder { get; set; }

		/// <summary>
		/// Gets or sets the заголовок группы.
		/// </summary>
		public string Caption
		{
			get
			{
				return Label.Text;
			}
			set
			{
				Label.Text = value;
			}
		}
		/// <summary>
		/// Gets or sets the элемент управления внутри группы.
		/// </summary>
		public View Content
		{
			get
			{
				return (Children.Count >= 2) ? Children[1] : null;
			}
			set
			{
				if (value == null)
				{
					if (Children.Count > 1)
						Children.RemoveAt(1);
				}
				else
				{
					value.HorizontalOptions = LayoutOptions.Fill;
					value.VerticalOptions = LayoutOptions.FillAndExpand;
					if (Children.Count > 1)
						Children[1] = value;
					else
						Children.Add(value);
				}
			}
		}

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="GroupPanelControl"/>.
		/// </summary>
		public GroupPanelControl()
		{
			Spacing = 0;
			m_controlInfo = new XamFormsControlInfo(this);

			var headerPanel = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Fill };
			Label = new LabelControl { FontSize = 20, Color = UIStyleManager.PrimaryTextColor, HorizontalOptions = LayoutOptions.FillAndExpand };
			headerPanel.Children.Add(Label);
			ButtonsContainer = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
			headerPanel.Children.Add(ButtonsContainer);
			Children.Add(headerPanel);
		}

		/// <summary>
		/// Gets интерфейс элемента управления.
		/// </summary>
		public Desktop.Controls.IControlLayout GetControlInfo()
		{
			return m_controlInfo;
		}
	}
}
