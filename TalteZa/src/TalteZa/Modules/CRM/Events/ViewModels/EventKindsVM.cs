/*
 * Offers the dictionary's event kinds as a selectable display list, leaving out the Email kind and
 * the kind with id 9.
 */
using System.Linq;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Resources;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    public class EventKindsVM : SelectDisplayVM
    {
        public EventKindsVM()
            : base(false, true)
        {
            foreach (var item in DbDictionaries.GetEventKinds().Where(x => x.Id != (int)ZadarzenieRodzaj.Email && x.Id != 9))
            {
                Items.Add(new DisplayVM(item.Id, item.Name));
            }
        }

        public override string ToString()
        {
            return Names.EventKinds;
        }
    }
}
