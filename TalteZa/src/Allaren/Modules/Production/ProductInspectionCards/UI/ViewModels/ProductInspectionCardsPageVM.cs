/*
 * A page whose only content is a ProductInspectionCardsVM list. The parameterless constructor is
 * marked Obsolete with error set, so direct construction fails to compile and the page must come
 * from VendoAsyncClassFactory. Items stays null until InitializeAsync creates the list and
 * registers it with SetChild.
 */
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Framework;
using Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;
using Allaren.Utils;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class ProductInspectionCardsPageVM : VendoPageVM, IInitializeAsync
    {
        [UILayout(4 * 4 + 1)]
        public ListVM Items { get; private set; }
        public override TalteZaPageType PageType => TalteZaPageType.PICOperations;
        public override bool Available => true;


        [System.Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public ProductInspectionCardsPageVM()
        {
        }

        public async Task InitializeAsync()
        {
            Items = await VendoAsyncClassFactory.Create<ProductInspectionCardsVM>();
            SetChild(Items, true);
        }

        public override ListVM GetActiveList()
        {
            return Items;
        }

        /// <summary>
        /// ToString and GetActiveList both rely on Items, so they need InitializeAsync to have run
        /// first.
        /// </summary>
        public override string ToString()
        {
            return Items.ToString();
        }
    }
}
