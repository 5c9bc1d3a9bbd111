using System.Linq;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Orders.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Orders
{
    // An order's client (online profile): a process's card (the orders list's Enter) reads its client, and a process added
    // online (the processes list's Add, with a client, Ok) is listed with its client's name.
    [Collection(nameof(XamFormsTestHost))]
    public class OrderClientTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public OrderClientTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void ProcessCard_ShowsItsClient_AndAProcessAddedOnlineIsListedWithItsClient()
        {
            var client = JobHost.Run(async () =>
            {
                CardManager.ShowOrderCard(EOrderType.Process, 2); // PR/1/2026
                var card = await JobHost.Shown<OrderVM>();
                await JobHost.Close(card);

                CardManager.ShowCreateOrderCard(EOrderType.Process, 2); // BETA
                await JobHost.Ok(await JobHost.Shown<OrderVM>(x => x != card));
                return card.General.Client;
            });

            var listed = UnitOfWork.Instance.OrderRepository.GetOrdersList(EOrderType.Process).Select(x => $"{x.Id} {x.ClientName}");

            Assert.Equal(1, client); // ALFA
            Assert.Equal(new[] { "2 Alfa Handel S.A.", "3 Beta Sklepy Sp. z o.o." }, listed);
        }
    }
}
