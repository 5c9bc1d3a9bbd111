using ELMEVEX.UI.Desktop.Controls;
using ELMEVEX.UI.Desktop.Controls.Views;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Panels
{
	/// <summary>
	/// Контрол с полосой прокрутки.
	/// </summary>
	public class ScrollViewControl : ScrollView, IScrollViewControl
	{
		private readonly IControlLayout m_controlInfo;

		object IContentControl.Content { get { return Content; } set { Content = (View)value; } }

		/// <summary>
		/// Может содержать любые данные, ассоциированные с данным объектом.
		/// </summary>
		public object Tag { get; set; }

		public double AutoScrollMinWidth { get; set; }

		public double AutoScrollMinHeight { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="ScrollViewControl"/>.
		/// </summary>
		public ScrollViewControl()
		{
			m_controlInfo = new XamFormsControlInfo(this);
		}

		/// <summary>
		/// Gets интерфейс элемента управления.
		/// </summary>
		public IControlLayout GetControlInfo()
		{
			return m_controlInfo;
		}
	}
}
