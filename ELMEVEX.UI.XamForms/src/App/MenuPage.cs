using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.App;
using ELMEVEX.App.Commands;
using ELMEVEX.App.Mobile;
using ELMEVEX.App.Windows;
using ELMEVEX.UI.XamForms.Controls.Editors;
using FenraNix.UI.XamForms.Controls.Grids;
using FenraNix.UI.XamForms.Controls.Views;
using FenraNix.UI.XamForms.Extensions;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.App
{
    using GridLength = Xamarin.Forms.GridLength;

    /// <summary>Представляет страницу главного меню</summary>
    public class MenuPage : ContentPage
    {
        /// <summary>Получает или задает признак того, что для меню применяется темная тема</summary>
        public bool IsDarkMode { get; set; }

        /// <summary>
        /// Получает или задает фоновое изображение для меню. Для 16:9 нормально работает
        /// 1440х808 - размер хорошо выглядит и на телефона и на десктопе.
        /// Предполагается, что это свойство может прокидываться через Style, страница может
        /// быть статической в resx, дополнительных трудозатрат на создание страницы не должно требовать.
        /// Если не забыть стилями проставить, без доп. усилий получаем сносную страницу, с фоновым изображением
        /// </summary>
        public ImageSource MenuBackgroundImage { get; set; }

        /// <summary>
        /// Получает или задает признак того, что в меню отображаются имеющиеся команды.
        /// Иначе то перечисление страниц
        /// </summary>
        public bool ShowCommandMenu { get; private set; }

        /// <summary>Возвращает обвертку UI окна приложения</summary>
        public IAppMainWindow MainWindow { get; }

        private readonly IList<IAppCommand> m_quickMenuRegisteredCommands = new List<IAppCommand>();
        private readonly IList<IAppCommand> m_menuRegisteredCommands = new List<IAppCommand>();

        /// <summary>Конструктор</summary>
        /// <param name="mainWindow">Обертка UI окна приложения</param>
        public MenuPage(IAppMainWindow mainWindow)
        {
            MainWindow = mainWindow;
            BindingContext = MainWindow;
            Title = @"Menu";

            Rebuild();
        }

        /// <summary>Перестраивает страницу</summary>
        private void Rebuild()
        {
            var menuView = new ListViewControl
            {
                IsPullToRefreshEnabled = false,
                HasUnevenRows = true,
                IsGroupingEnabled = false,
                Header = CreateHeader(out m_headerRefreshAction, out m_quickMenuRefreshAction),
                ItemTemplate = CreateMenuTemplate()
            };

            m_menuRefreshAction = () => menuView.ItemsSource = ShowCommandMenu ? GetMenuCommands() : GetWindows();
            m_menuRefreshAction();

            Content = menuView;
        }
        
        /// <summary>Создает контрол - заголовок меню</summary>
        /// <param name="refreshHeader">Для получения делегата, обновляющего содержимое контрола</param>
        /// <param name="refreshAction">
        /// Для получения делегата, обновляющего содержимое быстрого меню с кнопками действий
        /// </param>
        /// <returns>Готовое View заголовка меню</returns>
        private View CreateHeader(out Action refreshHeader, out Action refreshAction)
        {
            var image = new CircleImageViewControl
            {
                RequiredSize = 64,
                BorderColor = Color.White,
                BorderThickness = 0
            };

            var titleLable = new Label
            {
                TextColor = Color.White,
                FontFamily = @"Roboto",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };

            var subTitleLable = new Label
            {
                TextColor = Color.White,
                FontFamily = @"Roboto",
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center
            };

            var switchMenuLabel = new Label
            {
                TextColor = Color.White,
                FontFamily = @"Roboto",
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.End
            };

            var backgroundImage = new Image { Aspect = Aspect.AspectFill };

            refreshHeader = () =>
            {
                // Ставим данные для вывода
                image.Value = MainWindow.MenuIcon;
                titleLable.Text = MainWindow.Title;
                subTitleLable.Text = MainWindow.SubTitle;
                switchMenuLabel.Text = ShowCommandMenu ? "▲" : "▼";

                const string darkTone = "ELMEVEX.UI.XamForms.Resources.dark_menu_background.png";
                const string lightTone = "ELMEVEX.UI.XamForms.Resources.menu_background2.png";

                backgroundImage.Source = MenuBackgroundImage ??
                                         (ImageSource.FromResource(IsDarkMode ? darkTone : lightTone,
                                             GetType().Assembly));
            };

            refreshHeader();

            var quickMenuPanel = CreateQuickMenu(out refreshAction);

            var grid = new Grid { RowSpacing = 0 };

            grid.AddColumns(16, 64, 16, GridLength.Star, 40, 16);
            grid.AddRows(40, 64, 16, GridLength.Star, GridLength.Auto, GridLength.Auto, 16);

            grid.AddChild(backgroundImage, 0, 0, grid.ColumnDefinitions.Count, grid.RowDefinitions.Count);

            // Иконка меню
            grid.AddChild(image, 1, 1);
            grid.AddChild(quickMenuPanel, 3, 1, 2);

            // Заголовок (рабочая область) и статус
            grid.AddChild(titleLable, 1, 4, 4);
            grid.AddChild(subTitleLable, 1, 5, 3);
            grid.AddChild(switchMenuLabel, 4, 5);

            var boxView = new BoxView { Color = Color.Transparent };

            grid.AddChild(boxView, 0, 2, 6, 5);
            
            // Обработчик клика по header-у
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (s, e) =>
            {
                // Переключаем место вывода - список страниц или команд
                ShowCommandMenu = !ShowCommandMenu;
                RefreshHeader();
                RefreshMenu();
            };

            boxView.GestureRecognizers.Add(tapGesture);

            return grid;
        }

        /// <summary>Создает панель быстрого меню, отображаемого в заголовке</summary>
        /// <param name="refreshAction">Для получения делегата обновления контрола</param>
        /// <returns>Созданный контрол - панель быстрого меню</returns>
        private StackLayout CreateQuickMenu(out Action refreshAction)
        {
            var panel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal, Spacing = 10,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };

            refreshAction = () =>
            {
                panel.Children.Clear();
                // Добавляем кнопки
                foreach (var item in GetQuickMenuCommands())
                {
                    var image = new ImageEditControl
                    {
                        Color = UIStyleManager.TextColor,
                        Value = item.Icon,
                        HeightRequest = 24,
                        WidthRequest = 24,
                        Margin = new Thickness(8, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.End
                    };

                    panel.Children.Add(image);
                    image.AddTapGesture(x =>
                    {
                        // Закрывать меню тут не обязательно - сделается при навигации
                        // Если выбранная из меню страница уже была загружена, то навигации
                        // не будет и меню закрыто не будет, поэтому добавлено
                        if (Parent is MasterDetailPage master) master.IsPresented = false;

                        try
                        {
                            m_suppressRefresh = true;
                            item.Action(MainWindow);
                        }
                        finally
                        {
                            m_suppressRefresh = false;
                            Refresh();
                        }
                    });
                }
            };

            refreshAction();

            return panel;
        }

        /// <summary>Создает шаблон ячейки главного меню</summary>
        /// <returns>Созданный шаблон ячейки</returns>
        private static DataTemplate CreateMenuTemplate()
        {
            if (s_menuTemplate == null)
            {
                s_menuTemplate = new DataTemplate(() =>
                {
                    // Каждый элемент в отдельной ячейке
                    var grid = new Grid
                    {
                        ColumnSpacing = 0,
                        RowSpacing = 0, MinimumHeightRequest = 56,
                        Padding = new Thickness(16, 8, 16, 8)
                    };

                    // Очищаем строки и колонки
                    grid.RowDefinitions.Clear();
                    grid.ColumnDefinitions.Clear();

                    grid.AddRows(40);
                    grid.AddColumns(40, 16, GridLength.Star);

                    // Отображаем свойства
                    var image = new ImageEditControl
                    {
                        Color = UIStyleManager.SecondaryTextColor,
                        HeightRequest = 24,
                        WidthRequest = 24,
                        VerticalOptions = LayoutOptions.Center
                    };
                    image.SetBinding(ImageEditControl.ValueProperty, @"Icon", BindingMode.OneWay);

                    var label = new Label { FontSize = 16, VerticalTextAlignment = TextAlignment.Center };
                    label.SetBinding(Label.TextProperty, @"Caption", BindingMode.OneWay);

                    grid.Children.Add(image, 0, 0);
                    grid.Children.Add(label, 2, 0);
                    grid.AddTapGesture(x =>
                    {
                        // Находим контроллер, к которому клик относится, он 100% родительский у кликнутого грида
                        var c = CollectionHelper.GetRecursive(grid.Parent, p => p.Parent).OfType<MenuPage>().FirstOrDefault();
                        if (c == null) return;

                        if (c.Parent is MasterDetailPage master) master.IsPresented = false;
                        try
                        {
                            c.m_suppressRefresh = true;
                            ((ItemLink) x.BindingContext).Action(c.MainWindow);
                        }
                        finally
                        {
                            c.m_suppressRefresh = false;
                            c.Refresh();
                        }
                    });

                    return new ViewCell {View = grid};
                });
            }

            return s_menuTemplate;
        }

        /// <summary>Обновляет содержимое контрола</summary>
        public void Refresh()
        {
            // Глушим попытки рефрешей при навигации
            // Например при старте приложениия см. SetView в ELMEVEX.App
            // На определенном его этапе инициализируется содержимое при доступе к WindowsProvider
            // такой доступ соблюдается при во время инициализации страниц
            // поэтому тут получается рефреш сразу после задания второй страницы, хотя тут
            // навигация еще завершена не была, например DetailPage еще не задан, хотя и WindItentities
            // уже заполнен
            if (m_suppressRefresh) return;

            RefreshHeader();
            RefreshQuickMenu();
            RefreshMenu();
        }

        /// <summary>Обновляет содержимое заголовка</summary>
        private void RefreshHeader()
        {
            m_headerRefreshAction?.Invoke();
        }

        /// <summary>Обновляет содержимое квикменю</summary>
        private void RefreshQuickMenu()
        {
            m_quickMenuRefreshAction?.Invoke();
        }

        /// <summary>Обновляет содержимое меню</summary>
        private void RefreshMenu()
        {
            m_menuRefreshAction?.Invoke();
        }

        /// <summary>Возвращает перечисление страниц для пользователя</summary>
        /// <returns>Перечисление страниц для пользователя</returns>
        private IList<ItemLink> GetWindows()
        {
            var result = new List<ItemLink>();
            foreach (var page in MainWindow.WindowsProvider.GetIdentities().OrderBy(x => x.Definition.Order))
                result.Add(new PageItemLink(page));

            return result;
        }

        /// <summary>Возвращает перечисление доступных команд для меню</summary>
        /// <returns>Перечисление элементов меню</returns>
        private IList<ItemLink> GetMenuCommands()
        {
            UnregisterMenuCommands();

            var result = new List<ItemLink>();
            var items = MainWindow
                .CommandProvider
                .GetCommands()
                .Where(x => x.Command.GroupId != AppCommandGroup.PageHeaderGroupId)
                .OrderBy(x => x.Command.Order);
            foreach (var item in items)
            {
                if (UICommandStatus.IsVisibleAndAvailable(item.Command.Status)) 
                    result.Add(new CommandItemLink(item));

                var command = item.Command;
                command.CommandChanged += Command_CommandChanged;
                m_menuRegisteredCommands.Add(command);
            }

            return result;
        }

        /// <summary>Возвращает перечисление команд для быстрого меню</summary>
        /// <returns>Перечисление элементов быстрого меню</returns>
        private IList<ItemLink> GetQuickMenuCommands()
        {
            UnregisterQuickMenuCommands();

            var result = new List<ItemLink>();
            var items = MainWindow
                .CommandProvider
                .GetCommands()
                .Where(x => x.Command.GroupId == AppCommandGroup.PageHeaderGroupId)
                .OrderBy(x => x.Command.Order);
            foreach (var item in items)
            {
                if (UICommandStatus.IsVisibleAndAvailable(item.Command.Status))
                    result.Add(new CommandItemLink(item));

                var command = item.Command;
                command.CommandChanged += Command_CommandChanged;
                m_quickMenuRegisteredCommands.Add(command);
            }

            return result;
        }

        /// <summary>Снимает все подписки с комманд быстрого меню</summary>
        private void UnregisterQuickMenuCommands()
        {
            if (m_quickMenuRegisteredCommands != null)
            {
                foreach (var command in m_quickMenuRegisteredCommands)
                    command.CommandChanged -= Command_CommandChanged;

                m_quickMenuRegisteredCommands.Clear();
            }
        }

        /// <summary>Снимает все подписки с комманд меню</summary>
        private void UnregisterMenuCommands()
        {
            if (m_menuRegisteredCommands != null)
            {
                foreach (var command in m_menuRegisteredCommands)
                    command.CommandChanged -= Command_CommandChanged;

                m_menuRegisteredCommands.Clear();
            }
        }

        /// <summary>Обработчик события изменения комманды</summary>
        /// <param name="sender">Отправитель, комманда</param>
        /// <param name="e">Аргументы</param>
        private void Command_CommandChanged(object sender, EventArgs e)
        {
            Refresh();
        }


        #region Вспомогательные классы

        /// <summary>Представляет класс всплывающего элемента меню</summary>
        private abstract class ItemLink
        {
            /// <summary>Возвращает иконку</summary>
            public abstract object Icon { get; }

            /// <summary>Возвращает подпись, название</summary>
            public abstract string Caption { get; }
            
            /// <summary>Возвращает действие при выборе элемента меню</summary>
            public abstract Action<IAppMainWindow> Action { get; }
        }

        /// <summary>Представляет всплывающий элемент меню со ссылкой на окно</summary>
        private class PageItemLink : ItemLink
        {
            /// <summary>Страница</summary>
            private readonly AppWindowIdentity m_page;

            /// <summary>Возвращает иконку</summary>
            public override object Icon => m_page.Definition.Image;

            /// <summary>Возвращает подпись, название</summary>
            public override string Caption => DataHelper.FirstNotNullOrEmpty(new[] { m_page.CustomCaption, m_page.Definition.Caption });
            
            /// <summary>Возвращает действие при выборе элемента меню</summary>
            public override Action<IAppMainWindow> Action => x => x.Navigate(m_page);

            /// <summary>Конструктор</summary>
            /// <param name="page">Идентификатор окна</param>
            public PageItemLink(AppWindowIdentity page)
            {
                m_page = page;
            }
        }

        /// <summary>Представляет всплывающий элемент меню со ссылкой на комманду</summary>
        private class CommandItemLink : ItemLink
        {
            /// <summary>Команда</summary>
            private readonly AppCommandInfo m_command;

            /// <summary>Возвращает иконку</summary>
            public override object Icon => m_command.Command.Image;

            /// <summary>Возвращает подпись, название</summary>
            public override string Caption => m_command.Command.Caption;
            
            /// <summary>Возвращает действие при выборе элемента меню</summary>
            public override Action<IAppMainWindow> Action => x => m_command.Command.Execute();

            /// <summary>Конструктор</summary>
            /// <param name="command">Команда</param>
            public CommandItemLink(AppCommandInfo command)
            {
                m_command = command;
            }
        }

        #endregion

        #region Поля

        /// <summary>Шаблон отображения данных в меню</summary>
        private static DataTemplate s_menuTemplate;

        /// <summary>Подавление рефреша</summary>
        private bool m_suppressRefresh;

        /// <summary>Действие по обновлению заголовка</summary>
        private Action m_headerRefreshAction;

        /// <summary>Действие по обновлению быстрого меню</summary>
        private Action m_quickMenuRefreshAction;

        /// <summary>Действие по обновлению меню</summary>
        private Action m_menuRefreshAction;
        #endregion
    }
}
