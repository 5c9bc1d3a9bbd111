/*
 * Lists the mobile print templates defined for a record data type, as a selectable display list.
 * The entity constructor derives the data type from the entity and then keeps the entity.
 */
using ELMEVEX.UI;
using TalteZa.Data;
using TalteZa.Entities;
using System.Linq;
using TalteZa.Device;
using Allaren.UI.ViewModels;
using Vendo.API.DTO.TypyKontrolek;
using Vendo.API.DTO;
using SelectDisplayVM = Allaren.UI.ViewModels.SelectDisplayVM<global::MobilePrintTemplateLitItemVM>;
using ELMEVEX.Utils;

namespace TalteZa.Modules.MobilePrintTemplates;

public class MobilePrintTemplatesVM : SelectDisplayVM
{
    public MobilePrintTemplatesVM(ILogicEntity entity) : this(entity.GetDataType())
    {
        Guard.ArgumentNotNull(entity, nameof(entity));
        this.Entity = entity;
    }
    public MobilePrintTemplatesVM(TypDanychRekordu dataType) : base(false, false)
    {
        m_dataType = dataType;
        // Templates are loaded once, at construction. Later repository changes are not picked up
        // by this instance.
        foreach (var item in UnitOfWork.Instance.MobilePrintTemplatesRepository.List(dataType, null, null)
            .Select(x => new MobilePrintTemplateLitItemVM(x)))
        {
            Items.Add(item);
        }
    }

    TypDanychRekordu m_dataType;

    public ILogicEntity Entity;
}
