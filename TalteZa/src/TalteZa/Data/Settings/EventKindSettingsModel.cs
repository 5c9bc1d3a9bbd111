/*
 * Settings for one event kind, keyed by its numeric id; Kind resolves that id through
 * DbDictionaries and is kept out of JSON.
 */
namespace TalteZa.Data.Settings
{
    public class EventKindSettingsModel
    {
        public int EventKind { get; set; }
        public bool UseSignaturePad { get; set; }  

        /// <summary>The event kind of the settings.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public TalteZa.Entities.IEventKind Kind => DbDictionaries.GetEventKind(EventKind);
    }
}
