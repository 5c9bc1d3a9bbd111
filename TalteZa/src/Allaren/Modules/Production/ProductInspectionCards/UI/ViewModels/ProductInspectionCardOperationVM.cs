/*
 * Shows one PICOperation as a workspace record whose single page holds a PICOperationGeneralVM
 * child. The child is created after base initialization and is given a delegate to the current
 * Model.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Framework;
using Allaren.FrameworkService;
using Allaren.Modules.Production.ProductInspectionCardOperations.UI.ViewModels;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.UI.Controllers;
using Allaren.UI.Attributes;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    [UIWindow(UIWindowType.Workspace)]
    [UIController(typeof(PICOperationController))]
    public class ProductInspectionCardOperationVM : RecordVM<PICOperation>
    {
        /// <summary>
        /// Starts as true and is not changed anywhere in this class.
        /// </summary>
        public bool CanWrite { get; private set; } = true;
        
        protected override RecordVMMode ViewMode => RecordVMMode.Workspace;
        
        [DisplayName("Operacja technologiczna")]
        [RecordPage(20)]
        public PICOperationGeneralVM General { get; private set; }
        
        [Obsolete]
        public ProductInspectionCardOperationVM()
        {
        }
        
        
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            
            // Passing () => Model instead of Model lets the child read whichever record the parent
            // holds at the time of each call.
            General = await AllarenAsyncClassFactory.Create<PICOperationGeneralVM>(x => x.SetInitializationParameters(() => Model));
            SetChild(General, true);
        }

        public override string ToString()
        {
            // A null Model yields just the label with a trailing space, since concatenating null
            // adds nothing.
            return $"Operacja technologiczna " + Model?.Name;
        }
    }
}
