using System;
using System.Collections.Generic;
using System.Linq;

namespace Allaren.Utils
{
    /// <summary>
    /// Provides access to Cache mechanisms.
    /// </summary>
    public abstract class VendoCacheManager
    {
        private static ICacheProfile _default;
        private static List<ICacheProfile> _profiles;

        /// <summary>
        /// Cache profile.
        /// </summary>
        public static ICacheProfile Default => _default ?? (_default = Profiles.FirstOrDefault(x => x.GetType() == typeof(CacheProfileDefault)));

        /// <summary>
        /// Cache profiles.
        /// </summary>
        public static List<ICacheProfile> Profiles => _profiles ?? (_profiles = GetProfiles());

        /// <summary>
        /// Gets cache profile by type.
        /// </summary>
        /// <param name="profile">Cache profile type.</param>
        /// <returns>Cache profile instance if found; otherwise <c>null</c>.</returns>
        public static ICacheProfile GetProfile(Type profile)
        {
            return Profiles.FirstOrDefault(x => x.GetType() == profile);
        }

        private static List<ICacheProfile> GetProfiles()
        {
            return AppComponentsManager.ExportManager.GetExportInstances<ICacheProfile>().ToList();
        }
    }
}
