/*
 * Dialog model asking for one whole, non-negative priority number. The constructor sets
 * ActiveMember to Priority, which the UIView attribute names as the active-member property, so the
 * view starts on that field. The dialog is titled by ToString.
 */
using System.ComponentModel;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIView(ActiveMemberProperty = nameof(ActiveMember))]
    [UIController]
    public class EventSelectPriorityVM : TalteZaVM
    {
        private int _priority;
        private string _activeMember;

        [UIBrowsable(false)]
        public string ActiveMember
        {
            get { return _activeMember; }
            set { SetValue(nameof(ActiveMember), ref _activeMember, value); }
        }

        [UILayout(17)]
        [UINumeric(Minimum = 0, DecimalPlaces = 0)]
        [DisplayName("Priorytet")]
        public int Priority
        {
            get { return _priority; }
            set { SetValue(nameof(Priority), ref _priority, value); }
        }
        public EventSelectPriorityVM()
        {
            // Set through the property rather than the field, so the change goes through SetValue
            // like any later change.
            ActiveMember = nameof(Priority);
        }

        [UIIcon(typeof(AppIcons), "Ok")]
        [DisplayName("Ok")]
        public void Ok()
        {
        }

        public override string ToString() => "Ustaw priorytet"._TX();
    }
}
