using System;
using System.Linq;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.XamForms.Extensions;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Grids
{
    public partial class ListViewControl
    {
        internal partial class SwipeCellView
        {
            /// <summary>
            /// The buttons a swipe shows: to the left (the cell moves right) the first command of the list's item menu,
            /// to the right the others (up to four). The list's focused item is the swiped one, so the commands act on it.
            /// A swipe over the whole cell runs the first button's command.
            /// </summary>
            private View GetSwipeView(bool left)
            {
                var current = left ? SwipeLeft : SwipeRight;
                if (current != null)
                    return current;

                var list = GetListView();
                if (list?.ItemMenu == null || GetDataItem() == null)
                    return null;

                var items = MenuSourceHelper.Resolve(list.ItemMenu.Items).OfType<MenuSourceButton>().Where(x => x.IsEnabled).ToList();
                var commands = (left ? items.Take(1) : items.Skip(1).Take(4)).ToList();
                if (commands.Count == 0)
                    return null;

                var panel = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = left ? LayoutOptions.Start : LayoutOptions.End,
                    IsVisible = false
                };
                foreach (var command in commands)
                {
                    var button = CreateCommandButton(command);
                    button.AddTapGesture(() =>
                    {
                        CompleteTranslation(0, false);
                        command.OnClick(list);
                    });
                    panel.Children.Add(button);
                }
                panel.SetValue(SwipeAction, (Action)(() => commands[0].OnClick(list)));

                if (left)
                    SwipeLeft = panel;
                else
                    SwipeRight = panel;
                return panel;
            }
        }
    }
}
