using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Allaren;
using Allaren.API;
using Allaren.Framework;
using Allaren.Logic;
using TalteZa.Device;
using Vendo.Services;

namespace TalteZa
{
    /// <summary>
    /// The platform the app runs on: one instance per process (<see cref="Current"/>), set up by <see cref="Initialize"/>,
    /// which runs the platform's OnInitialize* hooks and hands the API client its transport and its profile.
    /// </summary>
    public abstract class VendoAppPlatformCore
    {
        public static VendoAppPlatformCore Current { get; private set; }

        /// <summary>Makes the platform current and runs its initialization: frameworks, platform, database, providers.</summary>
        public static void Initialize(VendoAppPlatformCore platform)
        {
            if (platform == null)
                throw new ArgumentNullException(nameof(platform));

            Current = platform;

            // the platform's assembly exports windows, commands and device services too
            AppComponentsManager.AddAssembly(platform.GetType().Assembly);

            // the API client reaches the logged-in profile's API and posts through the platform
            AllarenApi.ManagerProvider = () => ProfileManager.Instance.Api;
            AllarenApiManager.HttpPost = Current.HttpPost;

            platform.OnInitializeFrameworks();
            platform.OnInitializePlatform();
            platform.OnInitializeDatabase();
            platform.OnInitializeProviders();
        }

        public event EventHandler ActiveViewChanged;

        public virtual VendoAppPlatformTypes PlatformType => VendoAppPlatformTypes.Unknown;

        public bool IsMobile => PlatformType == VendoAppPlatformTypes.Android || PlatformType == VendoAppPlatformTypes.Ios;

        public bool IsWeb => PlatformType == VendoAppPlatformTypes.Web || PlatformType == VendoAppPlatformTypes.WebServer;

        public virtual bool IsPhoneDevice => IsMobile;

        public virtual string DeviceName => Environment.MachineName;

        /// <summary>The folder of the layout state files (list/window layouts) that a desktop platform keeps.</summary>
        public virtual string LayoutsDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Layouts");

        /// <summary>The timeout of a request to the API, in milliseconds.</summary>
        public virtual int HttpWebRequestTimeout { get; set; } = 100000;

        /// <summary>The view model that the app's main window shows now.</summary>
        public virtual object ActiveViewModel => null;

        public virtual HttpWebRequest CreateWebRequest(Uri address)
        {
            return WebRequest.CreateHttp(address);
        }

        /// <summary>Posts <paramref name="json"/> to <paramref name="address"/> and hands the response to <paramref name="parseResult"/>.</summary>
        public virtual object HttpPost(string address, string json, Func<HttpStatusCode, Stream, object> parseResult, CancellationToken? token)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(HttpWebRequestTimeout) })
            using (var content = new StringContent(json ?? string.Empty, Encoding.UTF8, "application/json"))
            using (var response = client.PostAsync(address, content, token ?? CancellationToken.None).GetAwaiter().GetResult())
            {
                if (parseResult == null)
                    return null;

                using (var stream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                    return parseResult(response.StatusCode, stream);
            }
        }

        /// <summary>Opens the app's first page (the start window of the logged-in profile).</summary>
        public virtual bool NavigateToStartupPage() => false;

        public virtual object ImageFromBase64(string base64, string name = null) => base64 == null ? null : Convert.FromBase64String(base64);

        public virtual object ImageFromFile(string fileName) => fileName;

        public virtual Task<bool> ShowConfirmation(string title, string message) => Task.FromResult(false);

        public virtual void LaunchApplication(params Tuple<string, string>[] extras)
        {
        }

        public virtual void RestoreAppFromBackground()
        {
        }

        public virtual void OpenAppStore()
        {
        }

        public virtual void CloseApplication()
        {
        }

        public virtual IBarcodeScanService GetBarcodeScannerService() => null;

        public virtual IShortcutService GetShortcutService() => null;

        public virtual Task<IGeolocationService> GetGeolocationService() => Task.FromResult(VendoDependencyManager.Get<IGeolocationService>());

        protected internal virtual void OnActiveViewChanged()
        {
            ActiveViewChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnInitializeFrameworks()
        {
        }

        protected virtual void OnInitializePlatform()
        {
        }

        protected virtual void OnInitializeDatabase()
        {
        }

        protected virtual void OnInitializeProviders()
        {
        }
    }
}
