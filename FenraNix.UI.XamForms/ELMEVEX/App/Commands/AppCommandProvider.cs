/*
 * Lists the IAppCommand exports of the component manager, each paired with its export location in
 * an AppCommandInfo.
 */
namespace ELMEVEX.App.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ELMEVEX.ComponentModel.Composition;

    /// <summary>
    /// The app's commands: those the components export as IAppCommand.
    /// </summary>
    public class AppCommandProvider : IAppCommandProvider
    {
        private readonly ExportComponentManager m_componentManager;

        public AppCommandProvider(ExportComponentManager componentManager)
        {
            m_componentManager = componentManager ?? throw new ArgumentNullException(nameof(componentManager));
        }

        public IList<AppCommandInfo> GetCommands()
        {
            // A new list is built on each call. An export with a null instance makes
            // AppCommandInfo throw.
            return m_componentManager.GetExports<IAppCommand>().Select(x => new AppCommandInfo(x.Instance, x.Location)).ToList();
        }
    }
}
