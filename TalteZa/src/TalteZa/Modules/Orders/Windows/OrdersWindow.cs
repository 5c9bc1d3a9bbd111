/*
 * Declares the orders entry as an exported app window. Its caption and icon come from shared
 * resources, and its availability follows OrdersPageVM.PageAvailable. Opening it returns a new
 * OrdersPageVM as content.
 */
using ELMEVEX.UI;
using FenraNix.UI.Design;
using ELMEVEX.App.Windows;
using Vendo.Core;
using Allaren.Framework;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Resources;
using Allaren.UI.Windows;

namespace TalteZa.Modules.Orders.Windows
{
    [VendoAppWindowExport]
    public class OrdersWindow : VendoAppWindowBase
    {
        public override string Caption => Names.OrdersCaption;

        public override object Image => AppIcons.Project;

        public override float Order => 10;

        public override bool Available => OrdersPageVM.PageAvailable;

        public override object CreateContent(IAppWindowContainer container)
        {
            return new OrdersPageVM();
        }
    }

}
