/*
 * Declares the controller of the clients page as a list controller over Client entities. It has no
 * members of its own, so every command and status it offers comes from
 * ListAllEntityController<Client>.
 */
using FenraNix.UI.Annotations;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Documents;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Data.Exceptions;
using Allaren.Data.Filters;
using Allaren.Data.Models;
using Allaren.Modules.CRM.Clients.Data.AppModels.CRM;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.CRM.Clients.Logic;
using Allaren.Modules.CRM.Clients.UI.ViewModels;
using Allaren.Modules.Media.Data.Entities;
using Allaren.Modules.Media.UI.ViewModels;
using Allaren.Modules.Warehouses.UI.Controllers;
using Allaren.UI;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Clients.UI.Controllers
{
    public class ClientsPageController : ListAllEntityController<Client>
    {
    }
}
