using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

using ELMEVEX.Utils;

namespace ELMEVEX.Reflection
{
    /// <summary>
    /// Assembly info from <see cref="System.Reflection.Assembly"/>
    /// </summary>
    public class AssemblyInfo
    {
        #region Public Properties

        /// <summary>
        /// Current nested assembly
        /// </summary>
        public Assembly Assembly { get; }

        private AssemblyName AssemblyName { get; }

        /// <inheritdoc cref="Assembly.FullName"/>
        public string FullName => Assembly.FullName;

        /// <inheritdoc cref="AssemblyName.Name"/>
        public string Name => AssemblyName.Name;

        public string PublicKeyToken
        {
            get
            {
                string str = Assembly.FullName;
                const string delimiter = "PublicKeyToken=";
                return str.Substring(str.LastIndexOf(delimiter, StringComparison.Ordinal) + delimiter.Length);
            }
        }

        public string Title => Assembly.GetCustomAttribute<AssemblyTitleAttribute>() is AssemblyTitleAttribute attribute ? attribute.Title : null;

        /// <inheritdoc cref="AssemblyName.Version"/>
        public Version Version => AssemblyName.Version;

        public string Description => Assembly.GetCustomAttribute<AssemblyDescriptionAttribute>() is AssemblyDescriptionAttribute attribute ? attribute.Description : null;

        public string Product => Assembly.GetCustomAttribute<AssemblyProductAttribute>() is AssemblyProductAttribute attribute ? attribute.Product : null;

        public string Trademark => Assembly.GetCustomAttribute<AssemblyTrademarkAttribute>() is AssemblyTrademarkAttribute attribute ? attribute.Trademark : null;

        public string Copyright => Assembly.GetCustomAttribute<AssemblyCopyrightAttribute>() is AssemblyCopyrightAttribute attribute ? attribute.Copyright : null;

        public string Company => Assembly.GetCustomAttribute<AssemblyCompanyAttribute>() is AssemblyCompanyAttribute attribute ? attribute.Company : null;

        public DateTime? BuildDataTimeFromVersion => TryGetAssemblyBuildDataTimeFromVersion(Version);

        public bool IsDebugBuild => Assembly.GetCustomAttribute<DebuggableAttribute>() is DebuggableAttribute attribute && attribute.IsJITOptimizerDisabled;

        #endregion

        #region Ctor

        public AssemblyInfo(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, nameof(assembly));

            Assembly = assembly;
            AssemblyName = new AssemblyName(Assembly.FullName);
        }

        #endregion

        #region Overriden methods

        /// <inheritdoc />
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(DataHelper.FirstNotNullOrEmptyWhiteSpace(Title, Product, Assembly.IsDynamic ? "Dynamic Library" : Name));
            builder.Append(" v. ");
            builder.Append(Version.ToString());

            return builder.ToString();
        }

        #endregion

        #region Utility Methods

        public static DateTime? TryGetAssemblyBuildDataTimeFromVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
                return null;

            return Version.TryParse(version, out var tempVersion) ? TryGetAssemblyBuildDataTimeFromVersion(tempVersion) : null;
        }

        public static DateTime? TryGetAssemblyBuildDataTimeFromVersion(Version version)
        {
            if (version is null || version.Build == 0)
                return null;

            DateTime result;
            result = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);
            result = result.Add(new TimeSpan(TimeSpan.TicksPerDay * version.Build + 2 * TimeSpan.TicksPerSecond * version.Revision));

            return result;
        }

        #endregion
    }
}
