using System;
using System.Collections;
using System.Linq;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Logic;
using Allaren.Modules.Orders.UI.ViewModels;
using TalteZa;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // Orders (Allaren half) on an online profile (orders live on the server): the orders page lists the orders the API stand-in
    // holds and Enter on one opens the order's card; the order's positions page lists the positions the stand-in holds for the order,
    // and none for an order without positions.
    [Collection(nameof(XamFormsTestHost))]
    public class OrdersTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public OrdersTests(ApiServerFixture api) : base(api)
        {
        }

        private static string[] Positions(int orderId) => XamFormsTestHost.Current.Run(() =>
            System.Threading.Tasks.Task.FromResult(((IEnumerable)new OrderPositionsVM(() => orderId, null).Items)
                .Cast<OrderPositionListItemVM>()
                .Select(x => x.Id + ": " + x.Quantity).ToArray()));

        [Fact]
        public void OrdersPage_ListsTheOrders_AndEnterOpensTheOrdersCard()
        {
            var (numbers, opened) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<OrdersPageVM>(x => x.SetInitializationParameters(null));
                var list = (OrdersVM)page.Orders;
                ((OrdersVM.FilterVM)list.Filter).DateRange = new FenraNix.UI.DateTimeRange(FenraNix.UI.DateTimePrecision.Month, -1, 2); // the filter's period: last month and this one (the orders: two weeks before this week), not yesterday
                await list.OnViewCreating();
                var items = ((IEnumerable)list.Items).Cast<OrderListItemVM>().ToList();
                list.FocusedItem = items.First();
                list.Enter();
                var card = await JobHost.Shown<TalteZa.Modules.Orders.ViewModels.OrderVM>();
                await JobHost.Close(card);
                await JobHost.Until(() => ((IEnumerable)list.Items).Cast<OrderListItemVM>().FirstOrDefault() is { } first && first != items[0]); // the list reads the orders again after the card closed
                return (items.Select(x => x.Number).ToArray(), card.Model.OrderNumber);
            });

            Assert.Equal(new[] { "ZL/1/2026", "PR/1/2026", "PJ/1/2026", "ZP/1/2026" }, numbers); // the stand-in's orders of each kind
            Assert.Equal("ZL/1/2026", opened);
        }

        [Fact]
        public void OrderPositionsPage_ListsThePositionsOfTheOrder_AndEnterOpensThePositionsCard()
        {
            Assert.True(UnitOfWork.Instance.IsOnline);
            Assert.Equal(new[] { "1: 100" }, Positions(1));
            Assert.Empty(Positions(2));

            var opened = JobHost.Run(async () =>
            {
                var list = new OrderPositionsVM(() => 1, null);
                list.FocusedItem = ((IEnumerable)list.Items).Cast<OrderPositionListItemVM>().First();
                list.Enter();
                var card = await JobHost.Shown<OrderPositionVM>();
                await JobHost.Close(card);
                return card.General.Basic.Quantity;
            });
            Assert.Equal(100m, opened);
        }
    }
}
