/*
 * Builds the warehouse documents window's page on the Forms test host, finds by reflection which
 * tab groups the page lets the user read, then reads the display names of its external-issues
 * list. The asserts require that one readable group and one listed document.
 */
using System;
using System.Collections;
using System.Linq;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using TalteZa.Windows;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The warehouse documents window on the example profile: its page shows the tab of the
    // warehouse kind the example supports (WZ, external issues) alone, listing the example's issue.
    [Collection(nameof(XamFormsTestHost))]
    public class WarehouseDocumentsTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void WarehouseDocumentsWindow_ShowsTheExternalIssuesTab_WithTheExamplesIssue()
        {
            var (available, tabs, numbers) = JobHost.Run(() =>
            {
                var window = new WarehouseDocumentsWindow();
                // CreateContent is given null, and its result is cast to DocumentsPageVM; content
                // of another type would throw InvalidCastException here.
                var page = (DocumentsPageVM)window.CreateContent(null);
                // Every public property named Group…CanRead is cast to bool. The names whose value
                // is true are taken as the shown tabs, in reflection order.
                var tabs = typeof(DocumentsPageVM).GetProperties().Where(x => x.Name.StartsWith("Group") && x.Name.EndsWith("CanRead") && (bool)x.GetValue(page))
                    .Select(x => x.Name).ToArray();
                var list = page.ExternalIssues;
                var numbers = ((IEnumerable)list.Items).Cast<DocumentsItemVM>().Select(x => x.DisplayName).ToArray();
                // The work is synchronous, so Task.FromResult hands JobHost.Run its tuple.
                return System.Threading.Tasks.Task.FromResult((window.Available, tabs, numbers));
            });

            Assert.True(available);
            Assert.Equal(new[] { "GroupExternalIssuesCanRead" }, tabs);
            Assert.Equal(new[] { "WZ/1/MOB/2024" }, numbers);
        }
    }
}
