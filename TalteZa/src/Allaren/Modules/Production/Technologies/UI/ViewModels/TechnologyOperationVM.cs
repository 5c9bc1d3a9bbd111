/*
 * Runs the dialog workspace for one technology operation. InitializeAsync builds five child pages
 * one after another and registers each one as a child. The pages are general data, incoming
 * materials, outgoing materials, tools and workstations. Page order comes from the RecordPage
 * numbers, not from the creation order.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Produkcja;
using Allaren.Modules.Production.Technologies.UI.Controllers;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.Framework;
using System.Threading.Tasks;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologyOperationController))]
    [UIWindow(UIWindowType.Dialog)]
    public class TechnologyOperationVM : RecordVM<TechnologyOperation>
    {
        protected override RecordVMMode ViewMode => RecordVMMode.Workspace;

        /// <summary>
        /// This stays false until InitializeAsync sets it. The general page reads it through its
        /// parent link.
        /// </summary>
        public bool CanWrite {get; private set;}

        #region General

        [RecordPage(19)]
        [DisplayName("Operacja technologiczna")]
        public TechnologyOperationGeneralVM General { get; private set; }

        [RecordPage(23)]
        [DisplayName("Rozchody")]
        public TechnologyMaterialsListVM MaterialListOutgoings { get; private set; }

        [RecordPage(27)]
        [DisplayName("Przychody")]
        public TechnologyMaterialsListVM MaterialListIncomes { get; private set; }


        [RecordPage(31)]
        [DisplayName("Narzędzia")]
        public TechnologyMaterialsListVM OperationTools { get; private set; }

        [RecordPage(35)]
        [DisplayName("Stanowiska")]
        public TechnologyOperationWorkstationListVM OperationWorkstations { get; private set; }

        #endregion

        [Obsolete]
        public TechnologyOperationVM()
        {
        }

        public override async Task InitializeAsync()
        {
            this.CanWrite = true;

            // The general and workstation pages get a delegate returning Model, so they see the
            // current entity whenever they read it.
            General = await VendoAsyncClassFactory
                .Create<TechnologyOperationGeneralVM>(x =>
                x.SetInitializationParameters(() => Model));

            this.SetChild(General, true);

        

            // The three material pages share one list type and differ only in the material kind
            // passed in. Each one receives the Model instance held at this moment.
            this.MaterialListIncomes = await VendoAsyncClassFactory
                .Create<TechnologyMaterialsListVM>(x =>
                x.SetInitializationParameters(this.Model, MaterialowkaRodzaj.Przychod));

            this.SetChild(MaterialListIncomes, true);

            this.MaterialListOutgoings = await VendoAsyncClassFactory
                .Create<TechnologyMaterialsListVM>(x =>
                x.SetInitializationParameters(this.Model, MaterialowkaRodzaj.Rozchod));

            this.SetChild(MaterialListOutgoings, true);

            this.OperationTools = await VendoAsyncClassFactory
                .Create<TechnologyMaterialsListVM>(x =>
                x.SetInitializationParameters(this.Model, MaterialowkaRodzaj.Narzedzie));

            this.SetChild(OperationTools, true);

            this.OperationWorkstations = await VendoAsyncClassFactory
                .Create<TechnologyOperationWorkstationListVM>(x =>
                x.SetInitializationParameters(() => Model));

            this.SetChild(OperationWorkstations, true);
        }


        public override string ToString()
        {
            return _TX("Operacja technologiczna: ") + Model.Nazwa;
        }

        /// <summary>
        /// Always true, because this view model takes no initialization parameters.
        /// </summary>
        public bool ParametersInitializationDone => true;
    }
}
