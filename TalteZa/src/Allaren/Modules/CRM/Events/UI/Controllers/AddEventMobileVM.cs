/*
 * Defines a two-tab view model for adding an event: one tab chooses an event kind, the other picks
 * from case procedures. Each tab's child view model is created on first access through
 * GetOrCreateChild and kept in its field. The commissioned flag from the constructor is passed
 * only to the case-procedures child.
 */
using FenraNix.UI.Annotations;
using Vendo.API.Localization;
using Vendo.API.Users;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.Controllers
{
    public class AddEventMobileVM : VendoBaseVM
    {
        /// <summary>
        /// Fixed at construction, so the case-procedures child gets the same flag whenever it is
        /// first built.
        /// </summary>
        private readonly bool _commisioned;
        private EventKindsVM _eventKinds;
        private CaseProceduresVM _caseProcedures;

        [UIGroup] public string GroupTabs => "GroupTabs";

        [UILayout(20)] [UIGroup(nameof(GroupTabs), true)] public string GroupEventKinds => FX._T("Dodaj");

        [UILayout(24)] [UIGroup(nameof(GroupTabs), true)] public string GroupCaseProcedures => FX._T("Dodaj z procedury");

        [UIGroup(nameof(GroupEventKinds))] public EventKindsVM EventKinds => GetOrCreateChild(ref _eventKinds);

        [UIGroup(nameof(GroupCaseProcedures))] public CaseProceduresVM CaseProcedures => GetOrCreateChild(ref _caseProcedures, () => new CaseProceduresVM(_commisioned));

        public AddEventMobileVM(bool commisioned = false)
        {
            _commisioned = commisioned;
        }

        public override string ToString() => FX._T("Dodawanie zdarzenia");
    }
}
