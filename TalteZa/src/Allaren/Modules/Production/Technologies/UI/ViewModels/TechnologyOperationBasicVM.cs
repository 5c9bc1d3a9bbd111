/*
 * Exposes one technology operation entity to an attribute-driven editor. Each public property
 * reads and writes a field of the model supplied once through SetInitializationParameters, and its
 * UI attributes place it in the basic block or in the cooperation, Rejestracja or parameters
 * groups. Writes go through SetValue, which receives the property name plus getter and setter
 * closures over the model. The three time fields are instead wrapped in lazily created child
 * DurationVM editors. Validate adds required-field errors before handing on to the base class, and
 * picking an operation from its dictionary also fills in Name. The model must be set before any
 * property is read.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Vendo.CRM;
using Allaren.UI;
using Vendo.CRM.UI;
using Allaren.Data.Concrete;
using Allaren.Data.Entities;
using Vendo.API.DTO.Tech;
using Vendo.API.DTO.Produkcja;
using Vendo.API.Services;
using Allaren.Data.Factories;
using Allaren.Framework;
using Allaren.Logic.Tech;
using Allaren.Logic.Tech.Entities;
using Allaren.Modules.Filters;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Vendo.Platform.Attributes;
using Allaren.UI.Attributes;
using Allaren.Data;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.ViewModels;
using Allaren;
using Allaren.Data.Contracts;
using Allaren.Modules.Production.Technologies.Data.Structure;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
	/// <summary>
	/// Both initialization interfaces are implemented, but only the parameter step does any work;
	/// all of the element's state lives in the entity returned by the provider.
	/// </summary>
	public class TechnologyOperationBasicVM : LogicEntityElementVM<TechnologyOperation>
		, IInitializeAsync, IInitializeAsyncWithInitialParameters
	{
		/// <summary>
		/// Entity being edited. It stays null until SetInitializationParameters runs, so any
		/// property getter that reads Model throws NullReferenceException before then.
		/// </summary>
		private TechnologyOperation _model;
		/// <summary>
		/// Set once the model has been taken from the provider. Without it, a second
		/// SetInitializationParameters call would replace the entity while the cached duration
		/// editors still point at the old one.
		/// </summary>
		private Boolean _paramSet;
		/// <summary>
		/// Backing fields for the duration editors. Each is null until its property is first read,
		/// and is passed by ref to GetOrCreateChild so the helper can store the editor it creates
		/// there.
		/// </summary>
		private DurationVM _tpzDuration;
		private DurationVM _czasprodDuration;
		private DurationVM _cooperationDuration;

		/// <summary>
		/// Follows the parent technology view's write flag. When there is no parent, or the parent
		/// is another view model type, the element is treated as writable. The flag is read only
		/// when a duration editor is created, so each editor keeps the value it saw at that moment.
		/// </summary>
		public Boolean CanWrite => (Parent as TechnologyGeneralVM)?.CanWrite ?? true;
		internal override TechnologyOperation Model => _model;

		#region Initialization

		public Boolean ParametersInitializationDone => _paramSet;

		/// <summary>
		/// There is nothing to load asynchronously because the model arrives through
		/// SetInitializationParameters, so this returns an already completed task.
		/// </summary>
		public Task InitializeAsync()
		{
			return Task.CompletedTask;
		}
		/// <summary>
		/// Calls the provider exactly once and stores its result as the model. A second call throws
		/// InvalidOperationException before the provider is invoked. The result is not checked for
		/// null, so a null entity makes later property reads fail.
		/// </summary>
		public virtual Task SetInitializationParameters(Func<TechnologyOperation> modelProvider)
		{
			if (ParametersInitializationDone)
				throw new InvalidOperationException();

			_model = modelProvider();
			_paramSet = true;

			return Task.CompletedTask;
		}

		#endregion

		#region Validate

		/// <summary>
		/// Adds one error per missing required value, then lets the base class add its own entries.
		/// An unselected operation or unit (null) becomes 0 through GetValueOrDefault and fails the
		/// same check as 0 or a negative id. A null or empty name is an error, but a name made only
		/// of spaces passes.
		/// </summary>
		public override void Validate(DataStateBuilder builder)
		{
			if (String.IsNullOrEmpty(Name))
				builder.Add(nameof(Name), DataStateType.Error,  NetTranslationsHelper._TX("Nazwa jest wymagana"));
			
			if (TechnologyOperationId.GetValueOrDefault() <= 0)
				builder.Add(nameof(TechnologyOperationId), DataStateType.Error, "Operacja jest wymagana");

			if (UnitId.GetValueOrDefault() <= 0)
				builder.Add(nameof(UnitId), DataStateType.Error, "Jednostka jest wymagana");

			base.Validate(builder);
		}

		#endregion

		#region Properties

		#region Basic

		//BASIC
        [UILayout(0, 0)]
        [ReadOnly(true)]
        [UINumeric(DecimalPlaces = 0)]
        public int? Lp
        {
            get => Model.Lp;
            set => SetValue(nameof(Lp), () => Model.Lp, v => Model.Lp = v, value);
        }
        /// <summary>
        /// Always false, matching the ReadOnly attribute on Lp, so the ordinal cannot be edited
        /// from the form even though the setter can still be used from code.
        /// </summary>
        public bool LpCanWrite => false;

        [UILayout(0, 1, ColumnSpan = 2)]
        [Required]
        [DisplayName("Nazwa")]
        public string Name
        {
            // Bound to the entity's Nazwa field. It is also overwritten whenever
            // TechnologyOperationId is set.
            get => Model.Nazwa;
            set => SetValue(nameof(Name), () => Model.Nazwa, v => Model.Nazwa = v, value);
        }

		[UILayout(1, 0)]
		[VendoUIDictionary(VendoDictionaryType.TechnologyOperations)]
		[DisplayName("Operacja technologiczna")]
		public int? TechnologyOperationId
		{
			get => Model.TechnologyOperationId;
			// Choosing an operation also renames the element. After the id is stored, the name of
			// the matching dictionary entry is written through the Name setter, replacing whatever
			// was typed. For example, picking id 7 whose entry is named A sets Name to A. An id
			// with no entry, or null (looked up as 0), sets Name to null, which Validate then
			// reports as missing.
			set => SetValue(nameof(TechnologyOperationId), () => Model.TechnologyOperationId, v =>
			{
				Model.TechnologyOperationId = v;
				var dict = VendoDictionaries.GetDictionaryByType(VendoDictionaryType.TechnologyOperations);
				this.Name = dict.FirstOrDefault(x => x.Id == v.GetValueOrDefault())?.Name;
			}, value);
		}

		[UILayout(1, 1)]
		[VendoUIDictionary(VendoDictionaryType.Unit)]
		[DisplayName("Jednostka miary")]
		public Int32? UnitId
		{
			get => Model.UnitId;
			set => SetValue(nameof(UnitId), () => Model.UnitId, v => Model.UnitId = v, value);
		}

		[UILayout(1, 2)]
		[VendoUIDictionary(VendoDictionaryType.TechnologySequence)]
		[DisplayName("Ciąg technologiczny")]
		public int? TechSequenceId
		{
			get => Model.TechSequenceId;
			set => SetValue(nameof(TechSequenceId), () => Model.TechSequenceId, v => Model.TechSequenceId = v, value);
		}

		[UILayout(9, 0, ColumnSpan = 3)]
		[UIString(UIStringType.Multiline, 5, 12)]
		[DisplayName("Opis")]
		public String Description
		{
			get => Model.Description;
			set => SetValue(nameof(Description), () => Model.Description, v => Model.Description = v, value);
		}
        #endregion
        //KOOPERACJA
        [UILayout(3, 0, ColumnSpan = 3)]
        [UIGroup(nameof(CooperationGroup), true)]
        [UILabel(true)]
        public string CooperationGroup => "Kooperacja";
        /// <summary>
        /// Reports the cooperation group as readable only for operations whose TypOperacji is
        /// Kooperacja. A null type is treated as Normal, so an entity without a type leaves the
        /// group hidden.
        /// </summary>
        public bool CooperationGroupCanRead => Model.TypOperacji.GetValueOrDefault(KKWNodType.Normal) == KKWNodType.Kooperacja;

        [UILayout(0, 0)]
        [UIGroup(nameof(CooperationGroup))]
        [VendoUIListLookup(VendoListType.Clients)]
		[DisplayName("Domyślny kooperant")]
        public int? DomyslnyKooperantID
        {
            // Lookup into the client list; only the selected client's id is stored on the entity.
            get => this.Model.DomyslnyKooperantID;
            set => this.SetValue(nameof(DomyslnyKooperantID), () => this.Model.DomyslnyKooperantID, v => this.Model.DomyslnyKooperantID = v, value);
        }

        [UIGroup(nameof(CooperationGroup))]
        [UILayout(0, 1)]
        [UINumeric(DecimalPlaces = 2)]
        [DisplayName("Koszt kooperacji")]
        public decimal? KosztKooperacji
        {
            get => this.Model.KosztKooperacji;
            set => this.SetValue(nameof(KosztKooperacji), () => this.Model.KosztKooperacji, v => this.Model.KosztKooperacji = v, value);
        }

        public String DaysUnit => NetTranslationsHelper._TX("Dni");

        [UIGroup(nameof(CooperationGroup))]
        [UILayout(0, 2)]
        [UILabel(true)]
        public DurationVM CzasRealizacjiKooperacji
        {
            get
            {
                // Built on first read. The editor reads CzasRealizacjiKooperacji as a double, with
                // null shown as 0, and writes a decimal back. The cast from double throws
                // OverflowException for NaN or for values outside decimal's range.
                return GetOrCreateChild(ref _cooperationDuration, () =>
                    new DurationVM(() => (Double)Model.CzasRealizacjiKooperacji.GetValueOrDefault(),
                        v => Model.CzasRealizacjiKooperacji = (Decimal)v)
                    { CanWrite = this.CanWrite });
            }
        }

		[UIGroup(nameof(CooperationGroup))]
		[UILayout(2, 0, ColumnSpan = 3)]
		[VendoUIListLookup(VendoListType.Articles)]
		[DisplayName("Usługa pod ZW")]
		public int? UslugaPodZWID
		{
			// The article id and the three quantity fields after it are stored as independent
			// nullable values; this class applies no rule linking them.
			get => Model.UslugaPodZWID;
			set => SetValue(nameof(UslugaPodZWID), () => Model.UslugaPodZWID, v => Model.UslugaPodZWID = v, value);
		}

		[UIGroup(nameof(CooperationGroup))]
		[UILayout(3, 0)]
		[UINumeric(DecimalPlaces = 2)]
		[DisplayName("Ilość na ZW (licznik)")]
		public decimal? UslugaPodZWIloscLicznik
		{
			get => Model.UslugaPodZWIloscLicznik;
			set => SetValue(nameof(UslugaPodZWIloscLicznik), () => Model.UslugaPodZWIloscLicznik, v => Model.UslugaPodZWIloscLicznik = v, value);
		}

		[UIGroup(nameof(CooperationGroup))]
		[UILayout(3, 1)]
        [UINumeric(DecimalPlaces = 2)]
		[DisplayName("Ilość na ZW (mianownik)")]
		public decimal? UslugaPodZWIloscMianownik
		{
			get => Model.UslugaPodZWIloscMianownik;
			set => SetValue(nameof(UslugaPodZWIloscMianownik), () => Model.UslugaPodZWIloscMianownik, v => Model.UslugaPodZWIloscMianownik = v, value);
		}

		[UIGroup(nameof(CooperationGroup))]
		[UILayout(3, 2)]
        [UINumeric(DecimalPlaces = 2)]
		[DisplayName("Ilość na ZW (+)")]
		public decimal? UslugaPodZWIloscWspolczynnik
		{
			get => Model.UslugaPodZWIloscWspolczynnik;
			set => SetValue(nameof(UslugaPodZWIloscWspolczynnik), () => Model.UslugaPodZWIloscWspolczynnik, v => Model.UslugaPodZWIloscWspolczynnik = v, value);
		}

		//REJESTRACJA
		[UILayout(2, ColumnSpan = 3)]
		[UIGroup(nameof(RejestracjaGroup), true)]
		[UILabel(false)]
		public String RejestracjaGroup => NetTranslationsHelper._TX("Rejestracja");

		/// <summary>
		/// Every flag in the Rejestracja group is tri-state. Null, true and false are passed
		/// straight to the entity, and each Kontrola flag is stored separately from its Rejestracja
		/// partner.
		/// </summary>
		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(1, 0)]
		[DisplayName("Rejestracja dobrych")]
		public Boolean? RejestracjaIlosciDobrych
		{
			get => Model.RejestracjaIlosciDobrych;
			set => SetValue(nameof(RejestracjaIlosciDobrych), () => Model.RejestracjaIlosciDobrych, v => Model.RejestracjaIlosciDobrych = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(1, 1)]
		[DisplayName("Kontrola ilości dobrych")]
		public Boolean? KontrolaIlosciDobrych
		{
			get => Model.KontrolaIlosciDobrych;
			set => SetValue(nameof(KontrolaIlosciDobrych), () => Model.KontrolaIlosciDobrych, v => Model.KontrolaIlosciDobrych = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(2, 0)]
		[DisplayName("Rejestracja ilości do weryfikacji")]
		public Boolean? RejestracjaIlosciDoWeryfikacji
		{
			get => Model.RejestracjaIlosciDoWeryfikacji;
			set => SetValue(nameof(RejestracjaIlosciDoWeryfikacji), () => Model.RejestracjaIlosciDoWeryfikacji, v => Model.RejestracjaIlosciDoWeryfikacji = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(2, 1)]
		[DisplayName("Kontrola ilości do weryfikacji")]
		public Boolean? KontrolaIlosciDoWeryfikacji
		{
			get => Model.KontrolaIlosciDoWeryfikacji;
			set => SetValue(nameof(KontrolaIlosciDoWeryfikacji), () => Model.KontrolaIlosciDoWeryfikacji, v => Model.KontrolaIlosciDoWeryfikacji = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(3, 0)]
		[DisplayName("Rejestracja ilości braków nienaprawialnych")]
		public Boolean? RejestracjaIlosciBrakowNienaprawialnych
		{
			get => Model.RejestracjaIlosciBrakowNienaprawialnych;
			set => SetValue(nameof(RejestracjaIlosciBrakowNienaprawialnych), () => Model.RejestracjaIlosciBrakowNienaprawialnych, v => Model.RejestracjaIlosciBrakowNienaprawialnych = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(3, 1)]
		[DisplayName("Kontrola ilości braków nienaprawialnych")]
		public Boolean? KontrolaIlosciBrakowNienaprawialnych
		{
			get => Model.KontrolaIlosciBrakowNienaprawialnych;
			set => SetValue(nameof(KontrolaIlosciBrakowNienaprawialnych), () => Model.KontrolaIlosciBrakowNienaprawialnych, v => Model.KontrolaIlosciBrakowNienaprawialnych = v, value);
		}
		/// <summary>
		/// Makes the matching Kontrola flag editable only while its Rejestracja flag is true, with
		/// null counting as false. The stored Kontrola value is kept as it is when the Rejestracja
		/// flag is turned off. Among the flags in this group, only this pair has an edit rule in
		/// this class.
		/// </summary>
		public bool KontrolaIlosciBrakowNienaprawialnychCanWrite => RejestracjaIlosciBrakowNienaprawialnych.GetValueOrDefault();

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(4, 0)]
		[DisplayName("Rejestracja ilości braków naprawialnych")]
		public Boolean? RejestracjaIlosciBrakowNaprawialnych
		{
			get => Model.RejestracjaIlosciBrakowNaprawialnych;
			set => SetValue(nameof(RejestracjaIlosciBrakowNaprawialnych), () => Model.RejestracjaIlosciBrakowNaprawialnych, v => Model.RejestracjaIlosciBrakowNaprawialnych = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(4, 1)]
		[DisplayName("Kontrola ilości braków naprawialnych")]
		public Boolean? KontrolaIlosciBrakowNaprawialnych
		{
			get => Model.KontrolaIlosciBrakowNaprawialnych;
			set => SetValue(nameof(KontrolaIlosciBrakowNaprawialnych), () => Model.KontrolaIlosciBrakowNaprawialnych, v => Model.KontrolaIlosciBrakowNaprawialnych = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(0, 2)]
		[DisplayName("Rejestracja pracowników")]
		public Boolean? RejestracjaPracownikow
		{
			get => Model.RejestracjaPracownikow;
			set => SetValue(nameof(RejestracjaPracownikow), () => Model.RejestracjaPracownikow, v => Model.RejestracjaPracownikow = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(1, 2)]
		public Boolean? RejestracjaStanowisk
		{
			get => Model.RejestracjaStanowisk;
			set => SetValue(nameof(RejestracjaStanowisk), () => Model.RejestracjaStanowisk, v => Model.RejestracjaStanowisk = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(2, 2)]
		[DisplayName("Rejestracja start/stop")]
		public Boolean? RejestracjaStartStop
		{
			get => Model.RejestracjaStartStop;
			set => SetValue(nameof(RejestracjaStartStop), () => Model.RejestracjaStartStop, v => Model.RejestracjaStartStop = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(3, 2)]
		public Boolean? RejestracjaRBH
		{
			get => Model.RejestracjaRBH;
			set => SetValue(nameof(RejestracjaRBH), () => Model.RejestracjaRBH, v => Model.RejestracjaRBH = v, value);
		}

		[UIGroup(nameof(RejestracjaGroup))]
		[UILayout(4, 2)]
		public Boolean? RejestracjaTPZ
		{
			get => Model.RejestracjaTPZ;
			set => SetValue(nameof(RejestracjaTPZ), () => Model.RejestracjaTPZ, v => Model.RejestracjaTPZ = v, value);
		}

        //PARAMETRY
        [UILayout(2, ColumnSpan = 3)]
        [UIGroup(nameof(ParamsGroup), true)]
        [UILabel(false)]
        public string ParamsGroup => "Parametry";

        [UIGroup(nameof(ParamsGroup))]
		[UILayout(0, 0, Alignment = UILayoutAlignment.BottomLeft)]
        [DisplayName("Tpz")]
        [UILabel(true)]
        public DurationVM TpzDuration
        {
            get
            {
                // Uses the same pattern as the cooperation time. For example, a null Tpz is shown
                // as 0, and entering 1.5 stores 1.5m on the entity. Because each editor has its
                // own backing field, each of the three is created once and independently.
                return GetOrCreateChild(ref _tpzDuration, () =>
                    new DurationVM(() => (Double)Model.Tpz.GetValueOrDefault(),
                        v => Model.Tpz = (Decimal)v)
                    { CanWrite = this.CanWrite });
            }
        }

		[UIGroup(nameof(ParamsGroup))]
		[UILayout(1, 0)]
        [UILabel(true)]
		public DurationVM CzasProdukcji
        {
            get
            {
                // Wraps CzasProdukcji the same way. Reading through double can lose decimal digits
                // beyond double's precision before they are shown.
                return GetOrCreateChild(ref _czasprodDuration, () =>
                    new DurationVM(() => (Double)Model.CzasProdukcji.GetValueOrDefault(),
                        v => Model.CzasProdukcji = (Decimal)v)
                    { CanWrite = this.CanWrite });
            }
        }

		[UIGroup(nameof(ParamsGroup))]
		[UILayout(2, 0)]
        [UINumeric(DecimalPlaces = 2)]
		[DisplayName("Ilość op / T")]
		public decimal? Wydajnosc
		{
			get => Model.Wydajnosc;
			set => SetValue(nameof(Wydajnosc), () => Model.Wydajnosc, v => Model.Wydajnosc = v, value);
		}

		[UIGroup(nameof(ParamsGroup))]
		[UILayout(0, 1)]
        [UINumeric(DecimalPlaces = 0)]
		[DisplayName("Ilość osób")]
		public int? IloscOsob
        {
            // DecimalPlaces = 0 matches the int type. A cleared value is stored as null rather
            // than 0.
            get => Model.IloscOsob;
            set => SetValue(nameof(IloscOsob), () => Model.IloscOsob, v => Model.IloscOsob = v, value);
        }

		[UIGroup(nameof(ParamsGroup))]
		[UILayout(1, 1)]
		[UINumeric(DecimalPlaces = 2)]
		[DisplayName("Zaangażowanie pracowników")]
        public decimal? ZaangazowaniePracownikow
        {
            get => Model.ZaangazowaniePracownikow;
            set => SetValue(nameof(ZaangazowaniePracownikow), () => Model.ZaangazowaniePracownikow, v => Model.ZaangazowaniePracownikow = v, value);
        }

        [UIGroup(nameof(ParamsGroup))]
		[UILayout(2, 1)]
		[VendoUIListLookup(VendoListType.Workstations)]
        [DisplayName("Domyślne stanowisko")]
        public int? DomyslneStanowiskoID
        {
            // Stores only the workstation id from the lookup. KosztStanowiska is a separate value
            // and is not filled in here from the chosen workstation.
            get => Model.DomyslneStanowiskoID;
            set => SetValue(nameof(DomyslneStanowiskoID), () => Model.DomyslneStanowiskoID, v => Model.DomyslneStanowiskoID = v, value);
        }

		[UIGroup(nameof(ParamsGroup))]
        [UILayout(0, 2)]
        [UINumeric(DecimalPlaces = 2)]
		[DisplayName("Koszt akordu")]
		public decimal? KosztAkordu
		{
			get => Model.KosztAkordu;
			set => SetValue(nameof(KosztAkordu), () => Model.KosztAkordu, v => Model.KosztAkordu = v, value);
		}

		[UIGroup(nameof(ParamsGroup))]
		[UILayout(1, 2)]
        [UINumeric(DecimalPlaces = 2)]
		[DisplayName("Koszt pracy")]
		public decimal? KosztPracy
		{
			get => Model.KosztPracy;
			set => SetValue(nameof(KosztPracy), () => Model.KosztPracy, v => Model.KosztPracy = v, value);
		}

		[UIGroup(nameof(ParamsGroup))]
		[UILayout(2, 2)]
        [UINumeric(DecimalPlaces = 2)]
		public decimal? KosztStanowiska
		{
			get => Model.KosztStanowiska;
			set => SetValue(nameof(KosztStanowiska), () => Model.KosztStanowiska, v => Model.KosztStanowiska = v, value);
		}

		//RAPORTOWANIE
		[UILayout(441)]

		[DisplayName("Operacja z przeniesieniem na magazyn")]

		public Boolean? OperacjaZPrzeniesieniemNaMagazyn
		{
			// Placed by a single layout value outside the named groups and stored on the entity
			// exactly as chosen, including null.
			get => Model.OperacjaZPrzeniesieniemNaMagazyn;
			set => SetValue(nameof(OperacjaZPrzeniesieniemNaMagazyn), () => Model.OperacjaZPrzeniesieniemNaMagazyn, v => Model.OperacjaZPrzeniesieniemNaMagazyn = v, value);
		}
		/// <summary>
		/// Supplies the unit label for ProcentBrakow through UnitProperty, so that value is
		/// displayed together with %.
		/// </summary>
		public String PercentName => "%";

		[UILayout(452)]
		[UINumeric(DecimalPlaces = 2, UnitProperty = nameof(PercentName))]
		[DisplayName("Procent braków")]
		public Decimal? ProcentBrakow
		{
			// Stored as entered; Validate enforces no range on this percentage.
			get => Model.ProcentBrakow;
			set => SetValue(nameof(ProcentBrakow), () => Model.ProcentBrakow, v => Model.ProcentBrakow = v, value);
		}

		public Boolean TestKontrolaIlosciBrakowNienaprawialnychCanWrite => false;

		#endregion
	}
}
