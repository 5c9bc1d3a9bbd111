/*
 * Holds a date and a topic for creating events, and stores both through SetValue. An Ok navigation
 * action marked with Return behavior is shown. The Ok method body is empty, so what happens on Ok
 * comes from the action's Return behavior.
 */
namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using System;
    using TalteZa.UI.ViewModels;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;
    using TalteZa.UI.Controllers;

    [UINavigationMenu("Ok")]
    [UIController]
    public class EventCreateVM : TalteZaVM
    {
        private DateTime _date;
        private string _topic;

        /// <summary>
        /// Only Date carries a layout attribute (row 0); Topic has none.
        /// </summary>
        [UILayout(Row = 0)]
        public DateTime Date
        {
            get
            {
                return this._date;
            }
            set
            {
                // The string argument names the property being set, so keep it in step with the
                // property name if the property is renamed.
                this.SetValue("Date", ref this._date, value);
            }
        }

        public string Topic
        {
            get
            {
                return this._topic;
            }
            set
            {
                this.SetValue("Topic", ref this._topic, value);
            }
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        [UIAction(Behavior = UIActionBehavior.Return)]
        public void Ok()
        {

        }

        public override string ToString()
        {
            // The fixed Polish text is returned as the object's display text.
            return "Tworzenie zdarzeń";
        }
    }
}
