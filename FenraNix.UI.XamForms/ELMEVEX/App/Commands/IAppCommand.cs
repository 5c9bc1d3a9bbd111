namespace ELMEVEX.App.Commands
{
    using System;
    using FenraNix.UI;

    /// <summary>
    /// A command of the app's menu (exported): its group (the page header or the app menu), place, caption, image and
    /// status; CommandChanged tells the menu to show it again.
    /// </summary>
    public interface IAppCommand
    {
        event EventHandler CommandChanged;

        Guid GroupId { get; }
        float Order { get; }
        string Caption { get; }
        object Image { get; }
        IUICommandStatus Status { get; }

        void Execute();
    }
}
