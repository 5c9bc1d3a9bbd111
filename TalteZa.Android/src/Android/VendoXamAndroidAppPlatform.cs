/*
 * Implements the app platform hooks for Android: creating web requests, posting JSON to the API,
 * bringing the app forward or relaunching it, and the platform's initialization steps. The
 * constructor is private, so the only instance is the one Initialize hands to
 * VendoAppPlatformCore. HttpPost serializes every request through a static lock and blocks until
 * the response is parsed. It turns transport and server failures into VendoApiException and
 * records an ApiRequestModel for every call, whether it succeeds or fails.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using ELMEVEX.Data.Android.database;
using ELMEVEX.UI;
using ELMEVEX.UI.XamForms.Android;
using Vendo.API.Service;
using Vendo.Core.Helpers;
using Allaren.API;
using Allaren.Api;
using Allaren.Data.Integration;
using Allaren.Device.Helpers;
using Allaren.Framework;
using Allaren.Framework.Diagnostic;
using TalteZa.Android.Activities;
using TalteZa.Android.Data.DB;
using TalteZa.Android.Helpers;
using TalteZa.Data.Settings;
using TalteZa.Device.Helpers;
using TalteZa.XamAndroid.Device.Scanner;
using Allaren.Logic;
using Allaren.Modules.Help.Data.Models;
using Allaren.Modules.Help.Logic;
using ZXing.Net.Mobile.Forms.Android;

namespace TalteZa.Android
{
    #region VendoXamAndroidAppPlatform class

    sealed class VendoXamAndroidAppPlatform : XamForms.VendoXamAppPlatform
    {
        #region Constructor
        private VendoXamAndroidAppPlatform()
        {            
        }
        #endregion

        /// <summary>
        /// Creates the web request.
        /// </summary>
        /// <returns>The web request.</returns>
        /// <param name="address">Address.</param>
        public override HttpWebRequest CreateWebRequest (Uri address)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create (address);
            // Buffers the request body in memory so the request can be resent, for example on a
            // redirect or an authentication challenge.
            request.AllowWriteStreamBuffering = true;

            return request;
        }

        /// <summary>
        /// Synchronous post. It returns whatever parseResult makes of the status code and body, or
        /// null when no parser is given. The status code is not checked here; a parseResult that is
        /// given receives it together with the body.
        /// </summary>
        public override object HttpPost(string address, string json, Func<HttpStatusCode, System.IO.Stream, object> parseResult, CancellationToken? token)
        {
            // s_locker is static, so only one post runs at a time across all callers. A slow
            // request holds up the others for up to the timeout.
            lock (s_locker)
            {
                var startTime = DateTime.Now;
                bool success = false;
                // Stamped with the start time here and completed in finally on every outcome.
                var statiscticsModel = new ApiRequestModel { Date = startTime };
                try
                {
                    // A new HttpClient is created for every call, with its timeout taken from
                    // HttpWebRequestTimeout in milliseconds.
                    using (var client = new System.Net.Http.HttpClient {Timeout = TimeSpan.FromMilliseconds(HttpWebRequestTimeout)})
                    {
                        try
                        {
                            var content = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");

                            // Blocking on Result wraps task failures in AggregateException, which
                            // is why that exception type is caught first.
                            var result = client.PostAsync(address, content, token ?? CancellationToken.None).Result;
                            // RequestDuration runs until the response arrives; ResponseDuration
                            // below covers only reading and parsing the body.
                            statiscticsModel.RequestDuration = DateTime.Now - startTime;
                            var responseTime = DateTime.Now;
                            // With no parser the body is never read, and the call still counts as
                            // successful.
                            if (parseResult != null)
                            {
                                using (var stream = result.Content.ReadAsStreamAsync().Result)
                                {
                                    var r = parseResult(result.StatusCode, stream);
                                    statiscticsModel.ResponseDuration = DateTime.Now - responseTime;
                                    success = true;
                                    return r;
                                }
                            }
                            else
                            {
                                success = true;
                                return null;
                            }
                        }
                        catch(AggregateException ex)
                        {
                            // If any inner exception is a WebException, the status is
                            // NoNetworkConnection. Otherwise, for example a timeout cancellation
                            // inside the aggregate, it is ServerConnectionTimeout.
                            bool hasNetworkConnectionErroor = ex.InnerExceptions.Any(x => x.GetType() == typeof(System.Net.WebException));
                            throw new VendoApiException(hasNetworkConnectionErroor ? VendoApiExceptionStatus.NoNetworkConnection : VendoApiExceptionStatus.ServerConnectionTimeout, "Nie udało się nawiązać połączenia z Vendo API");
                        }
                        catch (System.Threading.Tasks.TaskCanceledException ex)
                        {
                            // Same mapping for a bare cancellation: a WebException as the inner
                            // exception means no network, anything else means a timeout.
                            bool hasNetworkConnectionErroor = ex.InnerException?.GetType() == typeof(System.Net.WebException);
                            throw new VendoApiException(hasNetworkConnectionErroor ? VendoApiExceptionStatus.NoNetworkConnection : VendoApiExceptionStatus.ServerConnectionTimeout, "Nie udało się nawiązać połączenia z Vendo API");
                        }
                        catch (ApiException ex)
                        {
                            //Gdy status - rethrow and keep response in exception details (401: the user context renews its token)
                            if (ex.HttpErrorCode == 403 || ex.HttpErrorCode == 401)
                                throw;

                            // Every other ApiException code becomes ServerInternalException,
                            // keeping the server's message.
                            throw new VendoApiException(VendoApiExceptionStatus.ServerInternalException, string.Format(@"Serwer zgłosil błąd. {0}", ex.Message));
                        }
                        catch (WebException ex)
                        {
                            // Timeouts are reported without reading any response body.
                            if (ex.Status == WebExceptionStatus.Timeout)
                                throw new VendoApiException(VendoApiExceptionStatus.ServerConnectionTimeout, @"Przekroczono czas oczekiwania na odpowiedź serwera.");

                            VendoApiException VendoApiException = null;
                            try
                            {
                                // Tries to read the server's error message from the body. A
                                // missing response or a body that cannot be deserialized falls
                                // into the bare catch and becomes the generic unknown-error
                                // exception.
                                using (var stream = ex.Response.GetResponseStream())
                                {
                                    var result = (WebExceptionResponse)Serializer.FromStream(stream, typeof(WebExceptionResponse));
                                    VendoApiException = new VendoApiException(VendoApiExceptionStatus.ServerInternalException, string.Format(@"Serwer zgłosil błąd. {0}", result.ResponseStatus.Message));
                                }
                            }
                            catch
                            {
                                throw new VendoApiException(VendoApiExceptionStatus.ServerInternalException, string.Format(@"Nieznany błąd serwera. {0}", ex.Message));
                            }
                            // Thrown outside the inner try, so the bare catch above cannot swallow
                            // it.
                            throw VendoApiException;
                        }                        
                    }
                }
                catch (Exception e)
                {
                    // Sees every exception, including the VendoApiException thrown above. It
                    // optionally attaches the exception to the statistics and rethrows it
                    // unchanged.
                    var saveErrorDetails = CentralSettingsManager.SaveApiErrorDetails;
                    if (saveErrorDetails)
                        statiscticsModel.Exception = new ApiExceptionModel { Exception = e, Date = DateTime.Now };
                    throw;
                }
                finally
                {
                    statiscticsModel.Address = new Uri (address).LocalPath;
                    statiscticsModel.Failed = !success;
                    statiscticsModel.Duration = DateTime.Now - startTime;
                    ApiStatisticsManager.Add(statiscticsModel);
                }
            }
        }

        public override void RestoreAppFromBackground ()
        {
            var context = VendoXamAndroidApp.Context;
            var intent = new global::Android.Content.Intent (context, typeof(Activities.MainActivity));
            // Starts MainActivity with the FromBackground flag to bring the app back to the front.
            intent.AddFlags (global::Android.Content.ActivityFlags.FromBackground);
            context.StartActivity (intent);
        }

        public override void LaunchApplication (params Tuple<string, string>[] extras)
        {            
            // Uses the Xamarin.Forms context, unlike RestoreAppFromBackground, which uses
            // VendoXamAndroidApp.Context.
            LaunchApplication (Xamarin.Forms.Forms.Context, extras);                        
        }

        /// <summary>
        /// Relaunches through SplashActivity. NewTask is needed because the context may not be an
        /// activity; SingleTop and ResetTaskIfNeeded reuse the existing task instead of stacking
        /// another copy.
        /// </summary>
        public static void LaunchApplication (global::Android.Content.Context context, params Tuple<string, string>[] extras)
        {                        
            var intent = new global::Android.Content.Intent(context, typeof(SplashActivity));    
            intent.AddFlags(global::Android.Content.ActivityFlags.SingleTop);
            intent.AddFlags(global::Android.Content.ActivityFlags.NewTask);
            intent.AddFlags(global::Android.Content.ActivityFlags.ResetTaskIfNeeded);

            // Each tuple becomes a string extra, name then value. A null array or null items are
            // skipped.
            if (extras != null)
            {
                foreach (var item in extras)
                {
                    if (item != null)
                        intent.PutExtra(item.Item1, item.Item2);
                }
            }
            
            context.StartActivity (intent);
        }

        public static void Initialize()
        {
            VendoAppPlatformCore.Initialize(new VendoXamAndroidAppPlatform());
        }

        #region Initializing

        protected override void OnInitializeFrameworks ()
        {
            // Initializes ZXing.Net.Mobile's Android platform.
            Platform.Init();
        }

        protected override void OnInitializeDatabase ()
        {
            // The Android database is set up before the shared base database step runs.
            VendoXamAndroidDatabase.InitializeDatabase();
            base.OnInitializeDatabase ();
        }

        protected override void OnInitializeProviders ()
        {
            // Reads the current profile's company icon each time it is asked. Any exception, for
            // example no profile being loaded yet, yields null instead of propagating.
            NotificationsHelper.DefaultSmallIconProvider = () => 
            {
                try
                {
                    return ProfileManager.Instance.Profile?.CompanyIcon;
                }
                catch
                {
                    return null;
                }
            };       

            PermissionsHelper.Current = new AndroidPermissionsHelper();
        }

        protected override void OnInitializePlatform()
        {
            
        }
        #endregion

        static object s_locker = new object();
    }
    #endregion
}
