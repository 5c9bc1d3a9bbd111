/*
 * Declares an empty controller type derived from ListController that adds no members of its own;
 * the related-objects view model in the next file names it through its UIController attribute.
 */
using FenraNix.Utils;
using FenraNix.UI.Annotations;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using Allaren.Collections.ObjectModel;
using Allaren.Framework;
using Allaren.Data.Entities;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewSelectors;
using Allaren.UI.Controllers;
using Allaren.Data;
using Allaren.Commands;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Repositories;
using Allaren.Modules.Documents.Data.Models;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    public class DocumentsRelatedObjectsController : ListController
    {
    }
}
