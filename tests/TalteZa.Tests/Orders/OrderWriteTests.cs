using System;
using System.Linq;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Newtonsoft.Json;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Orders
{
    // An order's card is writable (Order.CanWrite) to a user who may edit orders of its kind while the order is open: an executed
    // or cancelled order is closed, a planned or suspended one is not.
    [Collection(nameof(XamFormsTestHost))]
    public class OrderWriteTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Order_IsWritableWhileOpen_NotOnceExecutedOrCancelled()
        {
            var settings = JsonConvert.DeserializeObject<SettingsModel>(JsonConvert.SerializeObject(SettingsManager.Current));
            settings.Permissions = settings.Permissions.Append(new UprawnienieDTO { Typ = UprawnienieTyp.ZlecenieEdycja, Rodzaj = (int)EOrderType.Service, Wartosc = true }).ToArray();
            SettingsManager.Current = settings; // the user may edit service orders

            var states = new[] { OrderRealizationState.Planned, OrderRealizationState.Suspended, OrderRealizationState.Executed, OrderRealizationState.Cancelled };

            Assert.Equal(new[] { true, true, false, false }, states.Select(x => Order.CanWrite(new Order { EType = EOrderType.Service, RealizationState = x })));
        }
    }
}
