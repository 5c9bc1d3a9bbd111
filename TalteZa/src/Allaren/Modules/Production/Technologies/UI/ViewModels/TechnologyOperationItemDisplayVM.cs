/*
 * Wraps a technology operation as a display item keyed by its Id and Nazwa. GetModel returns that
 * same instance without awaiting anything.
 */
using System.Threading.Tasks;
using FenraNix.Utils;
using Allaren.Data.Entities.Core;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationItemDisplayVM : DisplayVM, IEntityContainer<TechnologyOperation>
    {
        private readonly TechnologyOperation _model;

        public TechnologyOperationItemDisplayVM(TechnologyOperation model) :
            base(model.Id, model.Nazwa)
        {
            _model = model;
        }

        public async Task<TechnologyOperation> GetModel()
        {
            return _model;
        }
    }
}
