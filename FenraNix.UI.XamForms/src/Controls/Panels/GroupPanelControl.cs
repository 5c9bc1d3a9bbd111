/*
 * A vertical stack with a caption header above at most one content view. Children[0] is the header
 * and the content, if any, is Children[1]. The Content setter replaces, adds or removes that slot,
 * and makes the view fill across and expand downward. The header holds the caption label and, once
 * the context-menu controller is first requested, a toolbox menu after it.
 */
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Controls.Menus;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Panels
{
    public class GroupPanelControl : StackLayout, FenraNix.UI.Controls.Panels.IGroupPanelControl, IControlWithCaption, IControlWithContextMenu
    {
        public IControlVisualController VisualController { get; }

        private ToolboxMenuControl _toolbox;

        public IContextMenuController ContextMenuController => Toolbox.ContextMenuController;

        public bool ShowBorder { get; set; }
        public string Caption
        {
            get => Label.Text;
            set => Label.Text = value;
        }
        /// <summary>
        /// The interface setter casts to View, so content that is not a View fails.
        /// </summary>
        object IContentControl.Content { get => Content; set => Content = (View)value; }
        public View Content
        {
            get => Children.Count < 2 ? null : Children[1];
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
        private StackLayout Header { get; }
        private Label Label { get; }
        private ToolboxMenuControl Toolbox
        {
            get
            {
                // The toolbox is built on first access only, so a panel whose context menu is
                // never requested has none. It goes after the label, bottom-aligned and 24 high.
                if (_toolbox == null)
                {
                    _toolbox = new ToolboxMenuControl();
                    _toolbox.DefaultButtonColor = UIStyleManager.PrimaryTextColor;
                    _toolbox.VerticalOptions = LayoutOptions.End;
                    _toolbox.HeightRequest = 24;

                    Header.Children.Add(Toolbox);
                }

                return _toolbox;
            }
        }

        #region Constructors

        public GroupPanelControl()
        {
            // No spacing, so the content sits directly under the header.
            Spacing = 0;
            VisualController = new XamFormsControlInfo(this);

            Header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill
            };
            Label = new LabelControl
            {
                FontSize = 20,
                Color = UIStyleManager.PrimaryTextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Header.Children.Add(Label);
            Children.Add(Header);
        }

        #endregion
    }
}
