using System;
using System.IO;
using System.Threading.Tasks;
using Allaren.Api;
using Allaren.Data;
using Allaren.Logic;
using ELMEVEX.Data.DB.SQLite;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // Signing in from the profile form: ProfileManager's login window runs the sign-in in the progress screen against the
    // API stand-in; a wrong password fails the sign-in, the form's error callback gets the API's refusal and the profile
    // stays signed out.
    [Collection(nameof(XamFormsTestHost))]
    public class LoginWindowTests : IClassFixture<ApiServerFixture>, IDisposable
    {
        private readonly ApiServerFixture m_api;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "talteza-login-" + Guid.NewGuid().ToString("N"));

        public LoginWindowTests(ApiServerFixture api)
        {
            m_api = api;
            Directory.CreateDirectory(m_dir);
            CentralDbManager.LinkProvider = new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, "TalteZaCentral.db3")};Pooling=False");
            TalteZa.Data.DbManager.LinkProviderFactory = id => new SQLiteLinkProvider($"Data Source={Path.Combine(m_dir, $"TalteZa{id}.sqlite")};Pooling=False");
            CentralDbManager.InitializeDatabase();
        }

        public void Dispose()
        {
            TalteZa.Tests.App.AppLogout.RunAndWait();
            TestFolders.Leave(m_dir);
        }

        [Fact]
        public void LoginWindow_WithAWrongPassword_CallsTheErrorCallbackWithTheRefusal()
        {
            var profile = new Profile
            {
                DisplayName = "Jan", Url = m_api.Url, Port = m_api.Port, IsOnline = true,
                ApiUserName = ApiServerFixture.ApiLogin, ApiUserPassword = ApiServerFixture.ApiPassword,
                AllarenUserName = ApiServerFixture.UserLogin, AllarenUserPassword = "zle",
            };

            var error = XamFormsTestHost.Current.Run(() =>
            {
                _ = new Xamarin.Forms.Application();
                var done = new TaskCompletionSource<Exception>();
                ProfileManager.Instance.ShowLoginWindow(profile, () => done.SetResult(null), e => done.SetResult(e));
                return Close(done.Task);
            });

            Assert.IsType<ApiException>(error);
            Assert.False(profile.IsLogin);
        }

        // The progress screen shows the refusal in an error window first; the user closes it (back), then the callback runs.
        private static async Task<Exception> Close(Task<Exception> login)
        {
            var errorPage = await XamFormsTestHost.WaitFor(() => login.IsCompleted ? null : (Xamarin.Forms.Application.Current.MainPage as Xamarin.Forms.NavigationPage)?.CurrentPage);
            errorPage.SendBackButtonPressed();
            return await login;
        }
    }
}
