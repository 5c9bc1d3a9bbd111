/*
 * Wraps a PICOperation under a parent card view model and derives write permission from that
 * parent. During asynchronous initialization it builds a PICOperationBasicVM over the same Model
 * and registers it as a child.
 */
#nullable disable

using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.Extensions;
using Allaren.Framework;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCardOperations.UI.ViewModels
{
    public class PICOperationGeneralVM : LogicEntityGeneralElementVM<PICOperation>
    {
        private PICOperationBasicVM _basic;

        [Obsolete("#ViewModelConstructor")]
        public PICOperationGeneralVM()
        {
        }


        /// <summary>
        /// Yields false when Parent is null or not a ProductInspectionCardOperationVM; otherwise it
        /// yields that parent's CanWrite.
        /// </summary>
        public bool CanWrite => (Parent as Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels.ProductInspectionCardOperationVM)?.CanWrite ?? false;

        /// <summary>
        /// Operacja technologiczna
        /// </summary>
        public string GroupBasic => "Operacja technologiczna".Tx();

        [UILayout(26)]
        [DisplayName("Dane podstawowe")]
        public PICOperationBasicVM Basic { get; private set; }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // The lambda hands the child this view model's Model, so both view models work on one
            // entity.
            Basic = await VendoAsyncClassFactory.Create<PICOperationBasicVM>(x => x.SetInitializationParameters(() => Model));

            SetChild(Basic, true);
        }
    }
}
