/*
 * Bundles what a command needs while it runs: the app context, the owning section, a context
 * object, the calling control, a fallback context, a refresh flag and arguments. ExecuteAsync
 * passes the whole bundle, with the result, to UIManager.ExecuteCommandResultAsync.
 */
using System;

namespace FenraNix.UI.Runtime
{
    internal class CommandExecutionContext : ICommandExecutor
    {
        public UIAppContext AppContext { get; set; }
        public DynamicViewSection Section { get; set; }
        public Object Context { get; set; }
        public Object CallerControl { get; set; }
        public Object FallbackContext { get; set; }
        public Boolean AllowRefresh { get; set; }
        public Object Arguments { get; set; }

        /// <summary>
        /// Derives every value from the section, which also serves as the context; CallerControl
        /// becomes the section's container.
        /// </summary>
        public CommandExecutionContext(DynamicViewSection section)
        {
            AppContext = section.Manager.AppContext;
            Section = section;
            Context = section;
            CallerControl = section.Container;
        }
        public CommandExecutionContext(UIAppContext appContext, DynamicViewSection section, Object context)
        {
            AppContext = appContext;
            Section = section;
            Context = context;
        }

        public System.Threading.Tasks.Task<Boolean> ExecuteAsync(IUICommandResult result)
        {
            return UIManager.ExecuteCommandResultAsync(this, result);
        }
    }
}
