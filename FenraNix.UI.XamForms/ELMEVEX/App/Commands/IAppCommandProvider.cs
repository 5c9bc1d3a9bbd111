namespace ELMEVEX.App.Commands
{
    using System.Collections.Generic;

    /// <summary>
    /// The app's commands.
    /// </summary>
    public interface IAppCommandProvider
    {
        IList<AppCommandInfo> GetCommands();
    }
}
