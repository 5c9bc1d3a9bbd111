/*
 * Resolves the UI model of a SendEntityLinkByChat through the test platform and finds the lookup
 * on its Employee property. It then checks that the lookup's data source is an employee dictionary
 * list whose picked row yields the row's key.
 */
using System.Linq;
using Allaren.Data;
using Allaren.Modules.Chat.UI.ViewModels;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;
using ELMEVEX.Utils;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.UI;
using Xunit;

namespace TalteZa.Tests.Chat
{
    // SendByChat's recipient (an Allaren dictionary lookup): a search opens the dictionary's list and the row picked is the value.
    public class SendByChatLookupTests : System.IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void EmployeeLookup_OpensTheEmployeesList_AndTakesThePickedRowsKey()
        {
            var model = new OlderApiTests.TestPlatform().ResolveModel(new SendEntityLinkByChat("vendo://tid/16:1"));
            var lookup = (LookupControlSettings)model.ViewElements.OfType<UIProperty>().Single(x => x.Name == nameof(SendEntityLinkByChat.Employee)).Control;

            var list = Assert.IsType<VendoDictionaryLookupVM>(lookup.DataSourceFactory());
            Assert.Equal(VendoDictionaryType.Employee, list.DictionaryType);
            // The focused row stands for the user's pick: DataSourceSelectedItemMember names the
            // list property that holds the picked row, and ValueMember names the row property
            // taken as the value, so the row's id 2 must come back.
            list.FocusedRow = new DisplayVM(2, "Nowak Anna");
            var row = TypeUtils.TryGetPropertyValue(list, lookup.DataSourceSelectedItemMember, false);
            Assert.Equal(2, TypeUtils.TryGetPropertyValue(row, lookup.ValueMember, false));
        }
    }
}
