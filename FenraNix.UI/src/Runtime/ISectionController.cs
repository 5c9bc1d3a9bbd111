using System;
using System.Threading.Tasks;

namespace FenraNix.UI.Runtime
{
    /// <summary>
    /// A section of a dynamic view seen from its controls: they register child sections for the items they show and run the window's actions.
    /// </summary>
    public interface ISectionController : ICommandExecutor
    {
        UIAppContext AppContext { get; }

        object RegisterSection(string rootSectionId, object document, string controlId, object model);
        object RegisterSection(string rootSectionId, object document, string controlId, Func<object> model);
        void UnregisterSection(object section);

        Task<bool> ExecuteLinkAsync(object link);
        /// <summary>
        /// A control changed the model from outside the UI flow: the view refreshes later.
        /// </summary>
        void RefreshRequestedFromBackground();

        Task<bool> ExecuteOkAsync();
        Task<bool> ExecuteCancelAsync();
        Task<bool> ExecuteApplyAsync();
        Task<bool> ExecuteBackButtonAsync();
    }
}
