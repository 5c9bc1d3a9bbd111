/*
 * Builds the orders page as a tabbed view model with four tabs: processes, projects, service
 * orders and production orders. Whether the page is offered depends on the work mode, online
 * state, module access and a settings flag. Each tab has a CanRead flag that combines its order
 * type being in the configured supported orders with one specific ZamOper permission value. Each
 * tab's OrdersVM is created on first read and reused afterwards. UI attributes tie the group
 * titles to the tab container, layout order and icons, and the class attribute names
 * OrdersPageController as the controller.
 */
using System.Linq;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Modules.Orders.Controllers;
using TalteZa.UI;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Orders.ViewModels
{
    [UIController(typeof(OrdersPageController))]
    public class OrdersPageVM : VendoPageWithTabsVM<OrdersPageType>
	{
        /// <summary>
        /// True only when all four conditions hold: the work mode is not Warehouseman, the unit of
        /// work is online, orders-module access is granted, and EnableOrders is set. Being static,
        /// it can be checked without an instance, and it is re-evaluated on every read.
        /// </summary>
        internal static bool PageAvailable => ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman
            && UnitOfWork.Instance.IsOnline
            && VendoPermissionManager.CanAccessOrdersModule
            && SettingsManager.Current.EnableOrders;

        public override bool Available => PageAvailable;

        public override TalteZaPageType PageType => TalteZaPageType.Orders;

        /// <summary>
        /// Container group for the tabs; ActiveGroupProperty ties it to GroupTabsActiveTab, which
        /// holds the selected tab and is hidden from display.
        /// </summary>
        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        /// <summary>
        /// UILayout values 0 to 3 set the tab order: processes, projects, service orders,
        /// production orders.
        /// </summary>
        [UIGroup(nameof(GroupTabs), true), UILayout(0),
         UIIcon(typeof(AppIcons), nameof(AppIcons.Star))]
        public string GroupProcesses => TalteZa.Resources.Names.Processes;

        /// <summary>
        /// Requires Process to be a supported order type and the ZamOper permission at the Podgląd
        /// value; each tab pairs its order type with a different permission value.
        /// </summary>
        public bool GroupProcessesCanRead => SettingsManager.Current.SupportedOrders.Any(x => x == EOrderType.Process)
                                             && VendoPermissionManager.HasPermission(UprawnienieTyp.ZamOper,
                                                 (int)UprawnieniaOperatorowZamowienTyp.Podgląd);
        [UIGroup(nameof(GroupTabs), true), UILayout(1),
         UIIcon(typeof(AppIcons), nameof(AppIcons.Houzz))]
        public string GroupProjects => TalteZa.Resources.Names.Projects;

        public bool GroupProjectsCanRead => SettingsManager.Current.SupportedOrders.Any(x => x == EOrderType.Project)
                                            && VendoPermissionManager.HasPermission(UprawnienieTyp.ZamOper,
                                                (int)UprawnieniaOperatorowZamowienTyp.ZleceniaProdukcyjne);
        [UIGroup(nameof(GroupTabs), true), UILayout(2),
         UIIcon(typeof(AppIcons), nameof(AppIcons.Lightbulb))]
        public string GroupServiceOrders => TalteZa.Resources.Names.ServiceOrders;

        public bool GroupServiceOrdersCanRead => SettingsManager.Current.SupportedOrders.Any(x => x == EOrderType.Service)
                       && VendoPermissionManager.HasPermission(UprawnienieTyp.ZamOper,
                           (int)UprawnieniaOperatorowZamowienTyp.ZleceniaSerwisowe);

        [UIGroup(nameof(GroupTabs), true), UILayout(3),
         UIIcon(typeof(AppIcons), nameof(AppIcons.Wrench))]
        public string GroupProductionOrders => TalteZa.Resources.Names.ProductionOrders;

        public bool GroupProductionOrdersCanRead => SettingsManager.Current.SupportedOrders.Any(x => x == EOrderType.Production)
                                                    && VendoPermissionManager.HasPermission(UprawnienieTyp.ZamOper,
                                                        (int)UprawnieniaOperatorowZamowienTyp.Zamówienia);

        /// <summary>
        /// Stays null until Processes is first read; after that the same instance is returned, so
        /// tab state survives switching. The other three tabs follow the same pattern.
        /// </summary>
        OrdersVM _processes;
        [UIGroup(nameof(GroupProcesses)), UILayout]
        public OrdersVM Processes =>
            _processes ?? (_processes = new OrdersVM(EOrderType.Process));

        OrdersVM _projects;
        [UIGroup(nameof(GroupProjects)), UILayout]
        public OrdersVM Projects =>
            _projects ?? (_projects = new OrdersVM(EOrderType.Project));

        OrdersVM _serviceOrders;
        [UIGroup(nameof(GroupServiceOrders)), UILayout]
        public OrdersVM ServiceOrders =>
            _serviceOrders ?? (_serviceOrders = new OrdersVM(EOrderType.Service));

        OrdersVM _productionOrders;
        [UIGroup(nameof(GroupProductionOrders)), UILayout]
        public OrdersVM ProductionOrders =>
            _productionOrders ?? (_productionOrders = new OrdersVM(EOrderType.Production));

		/// <summary>
		/// A fixed literal rather than a resource string; ToString returns it.
		/// </summary>
		public string FullName => "Zlecenia";

		public override string ToString() =>
			FullName;
	}
}
