namespace Allaren.Logic
{
    /// <summary>
    /// The bits of <see cref="Profile.Flag"/> (tb_profile.flag), as Profile's Get*/Set* methods read and write them.
    /// </summary>
    public static class ProfileFlag
    {
        public const int Login = 1 << 0;
        public const int Online = 1 << 1;
        public const int OfflineNotSupported = 1 << 2;
        public const int WorkMode = (1 << 3) | (1 << 4);
        public const int OnlineNotSupported = 1 << 5;
        public const int Example = 1 << 6;
        public const int Main = 1 << 7;
        public const int Protected = 1 << 8;
        public const int AutoSignIn = 1 << 9;
    }
}
