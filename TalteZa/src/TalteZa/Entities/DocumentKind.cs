using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Data.DB;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using ELMEVEX.Data;
using TalteZa.Data;

namespace TalteZa.Entities
{
    /// <summary>
    /// Rodzaj dokumentu
    /// </summary>
    [Table("tb_document_kind", Schema = "main")]
    public class DocumentKind : IDocumentKind, IDictionaryItem
    {
        /// <summary>
        /// ID
        /// </summary>
        [Key]
        [Column("id")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        /// <summary>
        /// Zestaw flag
        /// </summary>
        [Column("flag")]
        public int Flag { get; set; }

        /// <summary>
        /// Kod grupy
        /// </summary>
        [Column("code")]
        public string Code { get; set; }

        /// <summary>
        /// Nazwa
        /// </summary>
        [Column("name")]
        public string Name { get; set; }

        /// <summary>
        /// Ustawienia logiki
        /// </summary>
        [Column("logic_settings")]
        public string LogicSettings { get; set; }

        /// <summary>
        /// Ustawienia wartości
        /// </summary>
        [Column("value_settings")]
        public string ValueSettings { get; set; }

        /// <summary>
        /// Ustawienia logiki dokumentu
        /// </summary>
        public bool[] LogicSettingsArray
        {
            get
            {
                return ModelManager.FromString<bool[]>(LogicSettings);
            }
            set
            {
                LogicSettings = ModelManager.ToString(value);
            }
        }

        /// <summary>
        /// Ustawienia wartości dokumentu
        /// </summary>
        public string[] ValueSettingsArray
        {
            get
            {
                return ModelManager.FromString<string[]>(ValueSettings);
            }
            set
            {
                ValueSettings = ModelManager.ToString(value);
            }
        }

        /// <summary>
        /// Czy dokument jest realizowalny
        /// </summary>
        public bool IsRealizable { get { return LogicSettingsArray[0]; } }

        /// <summary>
        /// Czy indywidualne obliczanie cen
        /// </summary>
        public bool UseIndividualPrice { get { return LogicSettingsArray[1]; } }

        /// <summary>
        /// Czy dokumenty obsługujące wiele walut
        /// </summary>
        public bool IsMultiCurrency { get { return LogicSettingsArray[2]; } }

        /// <summary>
        /// Czy wyliczanie klientów na podstawie innego klienta
        /// </summary>
        public bool Client2BaseOnClient1 { get { return LogicSettingsArray[3]; } }

        /// <summary>
        /// Czy dokument obsługuje wiele magazynów
        /// </summary>
        public bool IsMultiWarehouse { get { return LogicSettingsArray[4]; } }

        /// <summary>
        /// Czy dokonywać automatycznego przeliczanie cen na dokumencie
        /// </summary>
        public bool AutoPrices { get { return LogicSettingsArray[5]; } }

        /// <summary>
        /// Czy sprzedaż
        /// </summary>
        public bool IsSales { get { return LogicSettingsArray[6]; } }

        /// <summary>
        /// Czy wykorzystywać minimalne ceny sprzedaży
        /// </summary>
        public bool UseMinimumPrice { get { return LogicSettingsArray[7]; } }

        /// <summary>
        /// Czy cena bazowa jest jednocześnie minimalną ceną sprzedaży
        /// </summary>
        public bool BasePriceIsMinimumSalePrice { get { return LogicSettingsArray[8]; } }

        /// <summary>
        /// Rodzaje dokumentów magazynowych,
        /// które mogą realizować dokument
        /// </summary>
        public int[] RealizationBy
        {
            get
            {
                string[] valueSettings = ValueSettingsArray;
                if (valueSettings != null)
                {
                    string realizationBySetting = valueSettings[0];
                    if (realizationBySetting != null)
                    {
                        string[] kindIdTexts = realizationBySetting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (kindIdTexts != null)
                        {
                            IEnumerable<int> kindIds = kindIdTexts.Select(int.Parse);
                            if (kindIds != null)
                            {
                                return kindIds.ToArray();
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Domyślny cennik
        /// </summary>
        public int DefaultPriceGroupID
        {
            get
            {
                return DataHelper.TryParseDefault<int>((this.ValueSettingsArray != null) ? this.ValueSettingsArray[2] : null, 0);
            }
        }

        /// <summary>
        /// Metoda obliczania indywidualnej ceny
        /// </summary>
        public DocumentKindIndividualPriceCalculationMode IndividualPriceCalculationMode
        {
            get
            {
                return DataHelper.TryChangeTypeDefault<DocumentKindIndividualPriceCalculationMode>((this.ValueSettingsArray != null) ? this.ValueSettingsArray[1] : null, DocumentKindIndividualPriceCalculationMode.Brak);
            }
        }        
    }
}
