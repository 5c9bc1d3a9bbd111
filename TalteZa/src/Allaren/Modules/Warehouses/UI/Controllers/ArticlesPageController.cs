/*
 * Page controller for the article list. It derives from ListAllEntityController for Article and
 * declares no members of its own, so everything it does comes from that base class.
 */
using Allaren.UI.Controllers;
using Vendo.Messages.UI.Controllers;
using Vendo.DTO.Controllers;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Modules.Shared.UI.Controllers;
using Allaren.Modules.Warehouses.UI.ViewModels;
using System.Linq.Expressions;
using Allaren.Data;
using Allaren.Data.Entities;
using FenraNix.UI.Annotations;
using Allaren.UI.Historians;
using Allaren.UI.Attendants;
using Vendo.Messages;
using Allaren.Data.Entities.Core;
using Allaren.UI.EntityUI;
using Allaren.UI;
using FenraNix.UI;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI.Controls;
using Vendo.Messages.UI;
using Allaren.Modules.Shared.Data.Models;
using Allaren.UI.ViewModels;
using Allaren.Modules.Warehouses.Data.Models;
using Allaren.Data.Settings;
using Allaren.Data.Models;
using Allaren.Data.Repositories;
using Allaren.Collections.ObjectModel;

namespace Allaren.Modules.Warehouses.UI.Controllers;

public class ArticlesPageController : Allaren.UI.Controllers.ListAllEntityController<Article>
{ }
