/*
 * Turns link data into an async action through one shared resolver, and Execute runs that action
 * when there is one. Resolve returns null when the data yields no action, and Execute then does
 * nothing.
 */
using System;
using System.Threading.Tasks;
using Zalledor.Logic.Controllers.Translations;
using FenraNix.Utils;
using Allaren.API.DTO;
using Allaren.UI;
using Allaren.UI.EntityUI;
using Allaren.Utils;

namespace Allaren.Links
{
    public static class ApplicationLinkManager
    {
        private static MainApplicationLinkResolver s_linkResolver = new MainApplicationLinkResolver();

        public static Func<Task> Resolve(object linkData)
        {
            return s_linkResolver.Resolve(linkData);
        }

        /// <summary>
        /// This is async void, so callers cannot await the action or see exceptions from it;
        /// Resolve can be used instead when completion matters.
        /// </summary>
        public static async void Execute(object linkData)
        {
            var linkAction = Resolve(linkData);
            var task = linkAction?.Invoke();
            if (task != null)
                await task;
        }
    }
}
