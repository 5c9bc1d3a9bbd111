/*
 * List view model that only declares the FilterCreated event and passes true to the ListVM base
 * constructor.
 */
using System;
using Allaren.Framework;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductStructure.UI.Windows
{
    public class ProductStructuresVM : ListVM, IListWithAsyncFilterCreating
    {
        public ProductStructuresVM()
            : base(true)
        {
        }

        public event AsyncEventHandler<EventArgs> FilterCreated;        
    }
}
