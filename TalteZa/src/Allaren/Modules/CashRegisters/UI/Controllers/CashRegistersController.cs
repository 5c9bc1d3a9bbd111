/*
 * List controller for CashRegister entities. All behaviour comes from
 * ListEntityController<CashRegister>, and no members are added.
 */
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.Modules.CashRegisters.Data.Repositories;
using Allaren.Modules.CashRegisters.UI.ViewModels;
using Allaren.Modules.Common.ViewModels;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Identificators;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI.Controllers;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.CashRegisters.UI.Controllers
{
    public class CashRegistersController : ListEntityController<CashRegister>
    {
        /// <summary>
        /// Empty body, so setup is left to the base class's parameterless constructor.
        /// </summary>
        public CashRegistersController() 
        {

        }
    }
}
