using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using ELMEVEX.Utils;

namespace TalteZa.Modules.ViewProcedures
{
    /// <summary>
    /// ViewProcedure przygotowuje i przekazuje takie obiekty w przypadku, gdy po wykonaniu
    /// nastąpił błąd, lub gdy przekazane zostały dodatkowe obiekty ViewProcedures
    /// </summary>
    public class ViewProcedureUIError
    {
        public UIVisualModel VisualModel { get; }

        public UIElementCommand[] Commands { get; }       

        public ViewProcedureUIError (UIVisualModel visualModel, UIElementCommand[] commands)
        {
            Guard.ArgumentNotNull(visualModel, nameof(visualModel));
            Guard.ArgumentNotNullWithNotNullItems(commands, nameof(commands));

            VisualModel = visualModel;
            Commands = commands;
        }
    }
}
