/*
 * A view model holding an event's date and topic, each kept in a backing field and assigned
 * through the base class's SetValue, with an Ok command. ToString returns a translated text.
 */
using System;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController]
    public class EventCreateVM : TalteZaVM
    {
        private DateTime _date;
        private string _topic;

        [UILayout(14, Row = 0)]
        [DisplayName("Data")]
        public DateTime Date
        {
            get => _date;
            set => SetValue(ref _date, value);
        }

        [DisplayName("Temat")]
        public string Topic
        {
            get => _topic;
            set => SetValue(ref _topic, value);
        }

        // Commands

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        [DisplayName("Ok")]
        public void Ok()
        {
        }

        public override string ToString()
        {
            // The text passes through the translation helper, so the returned string follows the
            // current translation.
            return NetTranslationsHelper._TX("Tworzenie zdarzeń");
        }
    }
}
