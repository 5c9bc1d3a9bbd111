using System.Collections.Generic;
using System.Linq;
using Allaren.Modules.Help.Data.Models;

namespace Allaren.Modules.Help.Logic
{
    /// <summary>
    /// The most recent API requests (at most <see cref="MaxCount"/>), oldest first: the echo test reads its round-trip time here.
    /// </summary>
    public static class ApiStatisticsManager
    {
        public const int MaxCount = 100;

        private static readonly object s_locker = new object();
        private static readonly List<ApiRequestModel> s_requests = new List<ApiRequestModel>();

        /// <summary>A copy of the recent requests.</summary>
        public static IList<ApiRequestModel> MostRecentRequests
        {
            get
            {
                lock (s_locker)
                    return s_requests.ToList();
            }
        }

        public static void Add(ApiRequestModel request)
        {
            lock (s_locker)
            {
                s_requests.Add(request);
                if (s_requests.Count > MaxCount)
                    s_requests.RemoveRange(0, s_requests.Count - MaxCount);
            }
        }
    }
}
