/*
 * Declares a generic controller for entity type TEntity that adds no members of its own, so it
 * offers only the shortcut commands it inherits from VendoPageController.
 */
using Allaren.Data.Repositories;
using Allaren;
using Allaren.Utils;
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Vendo.API.DTO;
using Allaren.Data.Entities;
using Allaren.UI.ViewModels;
using Allaren.Data;
using FenraNix.UI.Controls;
using Allaren.Data.Filters.Common;
using Allaren.Data.Filters;
using Allaren.Data.Entities.Common;
using Allaren.UI.Forms;

namespace Allaren.UI.Controllers
{
    public class ListAllEntityController<TEntity> : VendoPageController
        where TEntity : class, new()
    {
    }
}
