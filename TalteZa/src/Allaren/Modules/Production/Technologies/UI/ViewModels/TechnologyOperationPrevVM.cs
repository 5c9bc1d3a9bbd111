/*
 * Declares an operation element view model that takes part in async initialization with
 * parameters. Its ParametersInitializationDone flag has no setter or initializer, so it always
 * reads false.
 */
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Framework;
using Allaren.Data;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.UI.ViewModels;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.UI;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationPrevVM : LogicEntityElementVM<TechnologyOperation>, IInitializeAsync, IInitializeAsyncWithInitialParameters
    {
        public bool ParametersInitializationDone { get; }
    }
}
