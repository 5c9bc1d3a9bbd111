namespace ELMEVEX.App.Commands
{
    using System;
    using FenraNix.UI;

    /// <summary>
    /// The base of the app's commands: an app menu command, available, with no caption or image until a derived class gives them.
    /// </summary>
    public abstract class AppCommandBase2 : IAppCommand
    {
        public event EventHandler CommandChanged;

        public virtual Guid GroupId => AppCommandGroup.AppMenuGroupId;
        public virtual float Order => 0;
        public virtual string Caption => null;
        public virtual object Image => null;
        public virtual IUICommandStatus Status => UICommandStatus.Available;

        public abstract void Execute();

        protected virtual void OnCommandChanged()
        {
            CommandChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
