using System;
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
    // online (the processes list's Add, with a client, Ok) is listed with its client's name, under an order ID of its own and the next
    // process number (PR/2/year after PR/1/2026), and its card reads its client and number.
    [Collection(nameof(XamFormsTestHost))]
    public class OrderClientTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public OrderClientTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void ProcessCard_ShowsItsClient_AndAProcessAddedOnlineIsListedWithItsClient()
        {
            var cards = JobHost.Run(async () =>
            {
                CardManager.ShowOrderCard(EOrderType.Process, 2); // PR/1/2026
                var card = await JobHost.Shown<OrderVM>();
                await JobHost.Close(card);

                CardManager.ShowCreateOrderCard(EOrderType.Process, 2); // BETA
                var added = await JobHost.Shown<OrderVM>(x => x != card);
                await JobHost.Ok(added);

                CardManager.ShowOrderCard(EOrderType.Process, 5); // the next order ID after the seed's four orders
                var addedCard = await JobHost.Shown<OrderVM>(x => x != card && x != added);
                return new[] { $"{card.General.Client} {card.General.OrderNumber}", $"{addedCard.General.Client} {addedCard.General.OrderNumber}" };
            });

            var listed = UnitOfWork.Instance.OrderRepository.GetOrdersList(EOrderType.Process).Select(x => $"{x.Id} {x.Number} {x.ClientName}");

            Assert.Equal(new[] { "1 PR/1/2026", $"2 PR/2/{DateTime.Now.Year}" }, cards); // ALFA, BETA
            Assert.Equal(new[] { "2 PR/1/2026 Alfa Handel S.A.", $"5 PR/2/{DateTime.Now.Year} Beta Sklepy Sp. z o.o." }, listed);
        }
    }
}
