/*
 * Dialog view model holding one whole, non-negative priority value that the user confirms with the
 * Ok action named in the navigation menu.
 */
using TalteZa.Resources;
using TalteZa.UI;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    [UIView(ActiveMemberProperty = nameof(ActiveMember))]
    [UIController]
    [UINavigationMenu(nameof(Ok))]
    public class EventSelectPriorityVM : TalteZaVM
    {
        private int _priority;

        /// <summary>
        /// Holds the name of the member the view treats as active, wired through
        /// ActiveMemberProperty on the UIView attribute.
        /// </summary>
        private string _activeMember;
        [UIBrowsable(false)]
        public string ActiveMember
        {
            get
            {
                return _activeMember;
            }

            set
            {
                SetValue(nameof(ActiveMember), ref _activeMember, value);
            }
        }

        [UINumeric(Minimum = 0, DecimalPlaces = 0)]
        public int Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                SetValue(nameof(Priority), ref _priority, value);
            }
        }
        public EventSelectPriorityVM()
        {
            // Makes Priority the active member from the start.
            ActiveMember = nameof(Priority);
        }


        /// <summary>
        /// The body is empty; the method is the Ok action that the navigation menu names through
        /// nameof(Ok).
        /// </summary>
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        [UIAction(Behavior = UIActionBehavior.FinishViewModel | UIActionBehavior.ProcessData)]
        public void Ok()
        {

        }

        public override string ToString()
        {
            return Names.SetPriority;
        }
    }
}
