/*
 * Record view model for one Technology, shown as a workspace whose pages are a general card and
 * six lists: operations, workstations, incomes, outgoings, tools and cooperants. InitializeAsync
 * first awaits the base initialization. It then creates each page through VendoAsyncClassFactory,
 * hands it the technology and registers it with SetChild before moving on. The creation order
 * differs from the RecordPage numbers on the properties.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Produkcja;
using Allaren.Framework;
using Allaren.Modules.Production.ProductStructure.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Workstations.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    [UIController(typeof(TechnologyController))]
    [UIWindow(UIWindowType.Record)]
    public class TechnologyVM : RecordVM<Technology>
    {
        protected override RecordVMMode ViewMode => RecordVMMode.Workspace;

        [RecordPage(20), DisplayName("Karta technologii")]
        public TechnologyGeneralVM General { get; private set; }

        [RecordPage(24, null), DisplayName("Operacje")]
        public TechnologyOperationsListVM Operations { get; set; }

        [RecordPage(28, null), DisplayName("Stanowiska")]
        public TechnologyWorkstationsListVM TechnologyWorkstations { get; set; }

        [RecordPage(32, null), DisplayName("Przychody")]
        public TechnologyMaterialsListVM TechnologyIncomes { get; set; }

        [RecordPage(36, null), DisplayName("Rozchody")]
        public TechnologyMaterialsListVM TechnologyOutgoings { get; set; }

        [RecordPage(40, null), DisplayName("Narzędzia")]
        public TechnologyMaterialsListVM TechnologyTools { get; set; }

        [RecordPage(44, null), DisplayName("Kooperanci")]
        public TechnologyCooperantsListVM TechnologyCooperantsList { get; set; }

        public bool CanWrite { get; private set; } = true;

        [Obsolete]
        public TechnologyVM()
        {
        }

        // METHODS

        public override async Task InitializeAsync()
        {
            // The base initialization completes before any callback below reads this.Model.
            await base.InitializeAsync();           
            
            // General and Operations receive a delegate rather than the model, so they read
            // this.Model each time they call it and see a replaced Model. The other lists get the
            // reference this.Model held when their callback ran.
            this.General = await VendoAsyncClassFactory.Create<TechnologyGeneralVM>(x => x.SetInitializationParameters(() => this.Model));
            this.SetChild(this.General);

            // Operations also receives this record view model itself as its first argument.
            this.Operations = await VendoAsyncClassFactory.Create<TechnologyOperationsListVM>(x => x.SetInitializationParameters(this, () => this.Model));
            this.SetChild(this.Operations);

            // One TechnologyMaterialsListVM type backs three pages, and only the
            // MaterialowkaRodzaj value (Przychod, Rozchod or Narzedzie) tells incomes, outgoings
            // and tools apart.
            this.TechnologyIncomes = await VendoAsyncClassFactory.Create<TechnologyMaterialsListVM>(x => x.SetInitializationParameters(this.Model, MaterialowkaRodzaj.Przychod));
            this.SetChild(this.TechnologyIncomes);

            this.TechnologyOutgoings = await VendoAsyncClassFactory.Create<TechnologyMaterialsListVM>(x => x.SetInitializationParameters(this.Model, MaterialowkaRodzaj.Rozchod));
            this.SetChild(this.TechnologyOutgoings);

            // Created after incomes and outgoings even though its RecordPage number, 28, is lower
            // than theirs.
            this.TechnologyWorkstations = await VendoAsyncClassFactory.Create<TechnologyWorkstationsListVM>(x => x.SetInitializationParameters(this.Model));
            this.SetChild(this.TechnologyWorkstations);

            this.TechnologyCooperantsList = await VendoAsyncClassFactory.Create<TechnologyCooperantsListVM>(x => x.SetInitializationParameters(this.Model));
            this.SetChild(this.TechnologyCooperantsList);

            this.TechnologyTools = await VendoAsyncClassFactory.Create<TechnologyMaterialsListVM>(x => x.SetInitializationParameters(this.Model, MaterialowkaRodzaj.Narzedzie));
            this.SetChild(this.TechnologyTools);

            this.Initialize();
        }

        private void Initialize()
        {
        }

        public override string ToString()
        {
            // With a null Model the result is only the translated prefix, including its trailing
            // space.
            return "Karta technologii produkcyjnej "._Translate() + this.Model?.Name;
        }
    }
}
