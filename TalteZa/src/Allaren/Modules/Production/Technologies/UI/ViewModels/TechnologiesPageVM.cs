/*
 * Page model for technologies. InitializeAsync builds the technologies list through the async
 * factory and registers it as a child, and both GetActiveList and ToString then hand off to that
 * list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Framework;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologiesPageVM : VendoPageVM, IInitializeAsync
    {
        [UILayout(11)] public ListVM Items { get; private set; }

        public override TalteZaPageType PageType => TalteZaPageType.Technology;
        public override bool Available => true;

        public async Task InitializeAsync()
        {
            // Items stays null until this completes, so GetActiveList returns null and ToString
            // throws if either is called first.
            Items = await VendoAsyncClassFactory.Create<TechnologiesVM>();
            SetChild(Items);
        }

        public override ListVM GetActiveList()
        {
            return Items;
        }

        public override string ToString()
        {
            return Items.ToString();
        }
    }
}
