using System;
using Allaren.UI;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.UI
{
    // A work run in the progress window that fails: its success callback does not run, its error is shown to the user and
    // handed to the caller's onError.
    [Collection(nameof(XamFormsTestHost))]
    public class ProgressWindowTests : IDisposable
    {
        private readonly ExampleProfile m_profile = new ExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void FailedWork_RunsNoSuccessCallback_AndItsErrorReachesTheUser()
        {
            var finished = false;
            Exception handed = null;
            var shown = JobHost.Run(async () =>
            {
                AllarenUIManager.ShowProgressWindow(null, "Zapisywanie", () => throw new InvalidOperationException("Brak połączenia z serwerem"),
                    () => finished = true, e => handed = e);
                var message = await JobHost.Error();
                await JobHost.Until(() => handed != null);
                return message;
            });

            Assert.Equal("Brak połączenia z serwerem", shown);
            Assert.Equal("Brak połączenia z serwerem", handed.Message);
            Assert.False(finished);
        }
    }
}
