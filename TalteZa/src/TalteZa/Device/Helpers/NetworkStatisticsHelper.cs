/*
 * Builds a connection snapshot for a profile: device network state from a registered
 * INetworkConnectionHelper, an ICMP ping of the server host, and a timed call of the API's public
 * test. GetCurrentStatistics joins GetNetworkConnectionInfo with GetApiConnectionInfo, which pairs
 * Ping and Echo. Echo catches the call's exception onto the reply and takes its round trip from
 * ApiStatisticsManager's recent requests, else from wall-clock time.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Allaren.Data.Integration;
using Allaren.Framework;
using Allaren.Logic;
using Allaren.Modules.Help.Data.Models;
using Allaren.Modules.Help.Logic;

namespace TalteZa.Device.Helpers
{
    public static class NetworkStatisticsHelper
    {
        /// <summary>
        /// Returns null when no profile is active; otherwise reports on the current one.
        /// </summary>
        public static ConnectionInfo GetCurrentStatistics()
        {
            if (ProfileManager.Instance.Profile == null)
                return null;

            return GetCurrentStatistics(ProfileManager.Instance.Profile);
        }

        public static ConnectionInfo GetCurrentStatistics(Profile profile)
        {
            var connectionInfo = new ConnectionInfo
            {
                NetworkConnectionInfo = GetNetworkConnectionInfo(),
                ApiConnectionInfo = GetApiConnectionInfo(profile)
            };

            return connectionInfo;
        }

        public static ApiConnectionInfo GetApiConnectionInfo(Profile profile)
        {
            // Echo is given no cancellation token, so this snapshot cannot be cancelled.
            var apiInfo = new ApiConnectionInfo
            {
                PingReply = Ping(profile),
                EchoReply = Echo(profile, null)
            };

            return apiInfo;
        }

        public static PingReply Ping(Profile profile)
        {
            // the address is a URL ("http://host"): the host is pinged; a profile without a server (the example profile) has none to ping
            return string.IsNullOrEmpty(profile.Url) ? null : Ping(new Uri(profile.Url).Host);
        }

        public static PingReply Ping(string address)
        {
            // Only a PingException becomes a null reply; a reply whose status is not Success is
            // still returned as is.
            try
            {
                using (var ping = new Ping())
                    return ping.Send(address);
            }
            catch (PingException)
            {
                return null;
            }
        }

        public static EchoReply Echo(VendoApiManager apiManager, string apiAddress,
            CancellationToken? cancellationToken = null)
        {
            var echo = new EchoReply
            {
                Address = apiAddress
            };

            var dateStart = DateTime.Now;

            try
            {
                ProfileManager.TestApiPublicContext(apiManager, cancellationToken);
                return echo;
            }
            catch (Exception e)
            {
                echo.Exception = e;
                return echo;
            }
            finally
            {
                // The finally block runs after the return value is chosen, but echo is a
                // reference, so the RoundtripTime set here still reaches the caller.
                var dateFinish = DateTime.Now;

                // Only the last ten recorded requests are searched, newest first: with 25 entries
                // Skip(15) keeps the last ten; with 4, Skip(0) keeps all.
                var lastRequest = ApiStatisticsManager.MostRecentRequests
                    .Skip(Math.Max(0, ApiStatisticsManager.MostRecentRequests.Count - 10))
                    .OrderByDescending(x => x.Date)
                    .FirstOrDefault(x => x.Address.EndsWith("/Test/Echo"));

                // A recorded Echo request gives its own measured duration; without one the locally
                // timed span is used.
                if (lastRequest != null)
                    echo.RoundtripTime = (long) lastRequest.Duration.TotalMilliseconds;
                else
                    echo.RoundtripTime = (long) (dateFinish - dateStart).TotalMilliseconds;
            }
        }

        public static EchoReply Echo(Profile profile, CancellationToken? cancellationToken)
        {
            var apiAddress = $"{profile.Url}:{profile.Port}";
            
            return Echo(ProfileManager.GetApiManager(profile), apiAddress, cancellationToken);
        }

        public static NetworkConnectionInfo GetNetworkConnectionInfo()
        {
            var networkInfoHelper = VendoDependencyManager.Get<INetworkConnectionHelper>();

            // Null when no network helper is registered, so the snapshot's NetworkConnectionInfo
            // is then null.
            if (networkInfoHelper == null)
                return null;

            return networkInfoHelper.GetCurrentNetworkInfo();
        }
    }
    
    public class ConnectionInfo
    {
        public NetworkConnectionInfo NetworkConnectionInfo { get; set; }
        public ApiConnectionInfo ApiConnectionInfo { get; set; }
    }

    public class NetworkConnectionInfo
    {
        public int SignalStrength { get; set; }
        public ConnectionTypes ConnectionType { get; set; }
        public string MobileConnectionType { get; set; }
        public bool IsConnectionFast { get; set; }
    }

    public class ApiConnectionInfo
    {
        public PingReply PingReply { get; set; }
        public EchoReply EchoReply { get; set; }
    }

    public class EchoReply
    {
        public string Address { get; set; }
        public long RoundtripTime { get; set; }
        public Exception Exception { get; set; }
    }
}
