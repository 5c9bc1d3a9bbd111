namespace ELMEVEX.App.Commands
{
    using System;

    /// <summary>
    /// The groups of the app's commands: the quick buttons of the page header and the items of the app menu.
    /// </summary>
    public static class AppCommandGroup
    {
        public static readonly Guid PageHeaderGroupId = new Guid("2d0f4a53-6c1e-4c8e-9a51-3b7f0e1c6a01");
        public static readonly Guid AppMenuGroupId = new Guid("2d0f4a53-6c1e-4c8e-9a51-3b7f0e1c6a02");
    }
}
