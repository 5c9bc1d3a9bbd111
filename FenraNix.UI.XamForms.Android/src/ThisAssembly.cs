/// <summary>
/// Exposes the build's version and version-control details as compile-time constants grouped in
/// nested classes, so other code can read them without any runtime lookup.
/// </summary>
internal class ThisAssembly
{
    public class Git
    {
        public class BaseVersion
        {
            public const string Major = "1";
            public const string Minor = "0";
            public const string Patch = "10";
        }

        /// <summary>
        /// Repeats the base version numbers and adds the prerelease label.
        /// </summary>
        public class SemVer
        {
            public const string Major = "1";
            public const string Minor = "0";
            public const string Patch = "10";
            public const string Label = "preview.7";
            /// <summary>
            /// Joining constants yields a constant, so this is fixed at compile time as
            /// "-preview.7".
            /// </summary>
            public const string DashLabel = "-" + Label;
            public const string Source = "Tag";
        }
        public const bool IsDirty = false;
        /// <summary>
        /// Same value as IsDirty, as text for places that need a string.
        /// </summary>
        public const string IsDirtyString = "false";
        public const string RepositoryUrl = "https://repo.example/vendor/widgets.git";
        public const string Branch = "master";
        public const string Commit = "a89a75be";
        public const string Sha = "a89a75bef9eab28b6cd991dfc9073f89b843fcab";
        public const string CommitDate = "2021-06-21T02:53:14+02:00";

        public const string Commits = "0";
        public const string Tag = "1.0.10-preview.7";
        public const string BaseTag = "1.0.10-preview.7";
    }
}
