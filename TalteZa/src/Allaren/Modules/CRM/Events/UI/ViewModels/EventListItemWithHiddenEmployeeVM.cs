/*
 * Adds nothing to EventListItemVM except a constructor that passes parent and model through
 * unchanged, so it shows the same columns and layout under its own type.
 */
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.UI.EntityUI;
using Allaren.Utils;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventListItemWithHiddenEmployeeVM : EventListItemVM
    {
        public EventListItemWithHiddenEmployeeVM(EventsVM parent, EventListItemModel model)
            : base(parent, model)
        {
        }
    }
}
