/*
 * Builds a selection list of mobile print templates for one record data type. The type is given
 * directly or taken from an ILogicEntity's GetDataType. The constructor loads the templates from
 * the IMobilePrintTemplateRepository of the shared AllarenUnitOfWork and wraps each one in a
 * MobilePrintTemplateLitItemVM. That row uses ToIdentifier of the template name as its identifier
 * and the name itself as its caption.
 */
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using Allaren.API.DTO;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Printing.Data.Entities;
using Allaren.Modules.Printing.Data.Repositories;
using Allaren.Modules.Printing.Logic.XML;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Printing.UI.ViewModels
{
    public class MobilePrintTemplatesVM : SelectDisplayVM<MobilePrintTemplateLitItemVM>
    {
        private TypDanychRekordu m_dataType;
        public ILogicEntity Entity;

        public MobilePrintTemplatesVM(ILogicEntity entity)
            : this(entity.GetDataType())
        {
            AllarenGuard.ArgumentNotNull(entity, nameof(entity));

            Entity = entity;
        }

        public MobilePrintTemplatesVM(TypDanychRekordu dataType)
            :base(false,false)
        {
            m_dataType = dataType;
            // List gets the data type and null for its other two arguments; Items is filled once,
            // here, in the order the repository returns.
            foreach (var li in AllarenUnitOfWork.Instance.GetRepository<IMobilePrintTemplateRepository>().List(dataType, null, null).Select(x=>new MobilePrintTemplateLitItemVM(x)))
            {
                Items.Add(li);
            }

        }
    }

    public class MobilePrintTemplateLitItemVM : DisplayVM
    {
        public MobilePrintTemplate Model { get; }

        /// <summary>
        /// Model.Name is dereferenced for ToIdentifier, so a template must have a name.
        /// </summary>
        public MobilePrintTemplateLitItemVM(MobilePrintTemplate model): base(model.Name.ToIdentifier(),model.Name)
        {
            Model = model;
        }
    }
}
