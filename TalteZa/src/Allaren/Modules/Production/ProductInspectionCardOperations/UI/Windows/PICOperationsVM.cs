/*
 * Hosts a single list page. After asynchronous initialization, Items holds a PICOperationsListVM
 * that was created through VendoAsyncClassFactory and registered as a child, and GetActiveList
 * returns that same list. The page reports itself as unavailable and uses a translated caption.
 */
using System;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCardOperations.UI.Windows
{
    public class PICOperationsVM : VendoPageVM, IInitializeAsync, IListWithAsyncFilterCreating
    {
        [UILayout(16)]
        public ListVM Items { get; private set; }

        public override TalteZaPageType PageType => TalteZaPageType.PICOperations;

        public override bool Available { get; } = false;

        public event AsyncEventHandler<EventArgs> FilterCreated;

        public async Task InitializeAsync()
        {
            // The parameter delegate always yields a null int?, so the list is handed null rather
            // than an id.
            this.Items = await VendoAsyncClassFactory.Create<PICOperationsListVM>(async a => await a.SetParameters(() => (int?)null));
            this.SetChild(this.Items);
        }

        /// <summary>
        /// Returns null until InitializeAsync has assigned Items.
        /// </summary>
        public override ListVM GetActiveList() => this.Items;

        public override string ToString()
        {
            return "Operacje KKW"._Translate();
        }
    }
}
