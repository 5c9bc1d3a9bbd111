using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
    [Table("tb_event_kind", Schema = "main")]
    public class EventKind : IEventKind, IDictionaryItem
    {
		[Key]
        [Column("id")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("logic_settings")]
        public string LogicSettings { get; set; }

        [Column("value_settings")]
        public string ValueSettings { get; set; }

        /// <summary>The events of the kind have a window of their own in the menu.</summary>
        [Column("has_separate_window")]
        public bool HasSeparateWindow { get; set; }

        /// <summary>The caption of the kind's window.</summary>
        [Column("window_name")]
        public string WindowName { get; set; }

        /// <summary>The name of the icon (AppIcons) of the kind's window.</summary>
        [Column("icon_name")]
        public string IconName { get; set; }

        public bool IsMail => Id == (int)ZadarzenieRodzaj.Email;

        /// <summary>The flags of the events of the kind that the user may not change.</summary>
        [Column("flag_is_important_read_only")]
        public bool FlagIsImportantReadOnly { get; set; }

        [Column("flag_is_dynamic_read_only")]
        public bool FlagIsDynamicReadOnly { get; set; }

        [Column("flag_is_confirmed_read_only")]
        public bool FlagIsConfirmedReadOnly { get; set; }

        [Column("flag_is_in_person_read_only")]
        public bool FlagIsInPersonReadOnly { get; set; }

        [Column("flag_is_away_read_only")]
        public bool FlagIsAwayReadOnly { get; set; }
        
        /// <summary>
        /// Tworzenie sprawy podczas tworzenia zdarzenia
        /// </summary>
        public bool CreateCaseWithCreatingEvent
        {
            get { return LogicSettingsArray[31]; }
        }

        /// <summary>
        /// Domyślny rodzaj sprawy do tworzenia
        /// </summary>
        public int? DefautCaseKind
        {
            get { return DataHelper.Parse<int?>(ValueSettingsArray[45]); }
        }

        public bool EditOnlyByOwnerAndCreator
        {
            get { return LogicSettingsArray[19]; }
        }
        
        public bool[] LogicSettingsArray
        {
            get { return ModelManager.FromString<bool[]>(LogicSettings); }
            set { LogicSettings = ModelManager.ToString(value); }
        }
        public string[] ValueSettingsArray
        {
            get { return ModelManager.FromString<string[]>(ValueSettings); }
            set { ValueSettings = ModelManager.ToString(value); }
        }
    }
}
