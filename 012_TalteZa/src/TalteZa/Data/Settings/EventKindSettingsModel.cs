namespace TalteZa.Data.Settings
{
    public class EventKindSettingsModel
    {
        public int EventKind { get; set; }
        public bool UseSignaturePad { get; set; }  
    }
}
