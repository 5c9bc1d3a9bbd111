/*
 * A view model for the general tab of an event card. It exposes the event's fields as bound
 * properties, each placed by layout attributes and paired with CanRead or CanWrite flags. Most
 * visibility flags come from a helper built once from the event's kind, and the same helper
 * decides which fields CheckRequiredFields treats as obligatory. Setting Contractor drops the
 * cached contact-person list and picks a default person for the new client, and setting Start
 * moves Finish so the event keeps its length. Validate checks the date order, then the obligatory
 * fields, then defers to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalteZa.Entities;
using TalteZa.UI.ViewModels;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Modules.UserFields;
using FenraNix.UI.XamForms;
using TalteZa.UI.Lists;
using System.ComponentModel.DataAnnotations;
using TalteZa.Data.Helpers;
using TalteZa.Models.CRM;
using TalteZa.UI.Attributes;
using TalteZa.UI.Lookups;
using Allaren.UI.ViewModels;
using Allaren.API.DTO;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Logic;
using Allaren.UI;
using DictionaryVM = TalteZa.UI.ViewModels.DictionaryVM;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using UIAllarenDictionaryAttribute = TalteZa.UI.Attributes.UIVendoDictionaryAttribute;
    [UIView(ActiveMemberProperty = nameof(ActiveMember))]
    [FenraNix.UI.Annotations.UIController(typeof(Allaren.Modules.CRM.Events.UI.ViewModels.EventIconsController))]
    public class EventGeneralVM : LogicEntityGeneralElementVM<Event>
    {
        /// <summary>
        /// Delegates to the parent view model when it is an EventVM; with no parent or a parent of
        /// another type the card reports it cannot write.
        /// </summary>
        public bool CanWrite
        {
            get => (Parent as EventVM)?.CanWrite ?? false;
        }

        /// <summary>
        /// Holds the member name the view should focus; CheckRequiredFields sets it to the first
        /// field that failed, and the UIView attribute binds it through ActiveMemberProperty.
        /// </summary>
        private string _activeMember;

        private EventKindFieldStatesHelper m_fieldsStateHelper;

        [UIBrowsable(false)]
        public string ActiveMember { get => _activeMember; set => SetValue(nameof(ActiveMember), ref _activeMember, value); }

        private EventKindFieldStatesHelper FieldsStateHelper
        {
            get
            {
                // The helper is created on first use and cached for the life of this view model,
                // so it keeps the Model.KindId it saw then; the lambda lets it resolve field
                // captions from this type's display names.
                if (m_fieldsStateHelper == null)
                {
                    m_fieldsStateHelper = new EventKindFieldStatesHelper(Model.KindId, x => DisplayHelper.DisplayNameOf(GetType(), x));
                }

                return m_fieldsStateHelper;
            }
        }

        #region GroupBasic


        [UILayout(0)]
        public string GroupBasic => Resources.Names.Basic;

        #endregion

        #region GroupMail

        [UILayout(1)]
        public string GroupMail => Resources.Names.EventGeneralVM_GroupMail_Naglowek_Email;

        /// <summary>
        /// The mail group appears only for events that are mails.
        /// </summary>
        public bool GroupMailCanRead => Model.IsMail;

        #endregion

        #region GroupUserFields

        [UILayout(2)]
        public string GroupUserFields => Resources.Names.UserFields;

        /// <summary>
        /// The user-fields group is never shown; user fields are rendered inside the basic group
        /// instead.
        /// </summary>
        public bool GroupUserFieldsCanRead => false;

        #endregion

        [UIGroup(nameof(GroupBasic))]
        [UILayout(0, 0, ColumnSpan = 2)]
        [UIAllarenDictionary(TalteZa.Data.DbDictionaryType.Employee)]
        public int? Employee
        {
            get => Model.OwnerEmployeeId;
            set => SetValue(() => Model.OwnerEmployeeId, v => Model.OwnerEmployeeId = v, value);
        }

        /// <summary>
        /// Visibility of each field on the card is decided by the field rules for the event's kind.
        /// </summary>
        public bool EmployeeCanRead => FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_PRACOWNIK);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(1, 0)]
        [UILabel(LinkProperty = nameof(ContractorLink))]
        [UIListEditor(AllarenListType.Clients)]
        [Required]
        public int? Contractor
        {
            get => Model.ClientId;
            set
            {
                // The old id is captured before SetValue writes the new one, so the comparison
                // below sees the real change.
                var oldValue = Model.ClientId;
                if (SetValue(() => Model.ClientId, v => Model.ClientId = v, value))
                {
                    // Only when SetValue reports a write and the id really differs is the person
                    // list rebuilt, so re-setting the same client keeps the chosen person.
                    if (oldValue != value)
                    {
                        // Clearing the cache makes ClientPeople load the new client's persons on
                        // the next read.
                        _clientPeople = null;
                        // Picks the first person whose connections contain the pair (new client
                        // id, person id); for client 5 a person 12 with connection (5, 12) is
                        // chosen, otherwise the person becomes null, as it also does when the
                        // client is cleared.
                        ClientPerson = ClientPeople?.FirstOrDefault(x => x.ClientsConnections?.Any(y => y.Item1 == value && y.Item2 == x.Id) == true)?.Id;
                    }
                }
            }
        }
        
        public object ContractorLink => EntityTypeAndId.Create<Client>(Model.ClientId);

        public bool ContractorCanRead => FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_KONTRAHENT);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(2, 0)]
        [UILabel(LinkProperty = nameof(ClientPersonLink))]
        [UILookup(nameof(ClientPeopleDictionary), ItemLookupType = typeof(AllarenItemsLookup<ClientPerson>), DataSourceSelectedItemMember = nameof(DictionaryVM.FocusedItem), ValueMember = nameof(DisplayVM.Key), DisplayMember = nameof(DisplayVM.Display))]
        public int? ClientPerson
        {
            get => Model.ClientPersonId;
            set => SetValue(() => Model.ClientPersonId, v => Model.ClientPersonId = v, value);
        }
        public object ClientPersonLink => EntityTypeAndId.Create<ClientPerson>(Model.ClientPersonId);        

        /// <summary>
        /// A contact person can be chosen only after a client is set.
        /// </summary>
        public bool ClientPersonCanWrite => Contractor != null;

        public bool ClientPersonCanRead => FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_OSOBAKONTRACHENTA);

        /// <summary>
        /// Null means not loaded yet; it also stays null while no client is set, so every read
        /// retries the load.
        /// </summary>
        private IList<ClientPersonListItemModel> _clientPeople = null;

        [UIBrowsable(false)]
        public IList<ClientPersonListItemModel> ClientPeople
        {
            get
            {
                if (_clientPeople == null)
                {
                    if (Contractor.HasValue)
                    {
                        // Only active persons are fetched for the current client.
                        _clientPeople = TalteZa.Data.UnitOfWork.Instance.ClientPersonRepository.GetClientPersonList(Contractor.Value, new ClientPeopleListFilter { ActiveOnly = true }).ToList();
                        foreach (var person in _clientPeople)
                        {
                            // Each person's display text is registered in ListLookupManager under
                            // its id and the contact-person record type.
                            ListLookupManager.Set(TypDanychRekordu.KontaktOsoba, person.Id, new ClientPerson { Surname = person.Surname, Forename = person.Forename }.ToString());
                        }
                    }                    
                }

                return _clientPeople;
            }
        }

        [UIBrowsable(false)]
        public DictionaryVM ClientPeopleDictionary
        {
            get
            {
                // The dictionary is rebuilt on every read, sorted by display text; with no client
                // an empty list is used so the lookup always gets a source.
                var people = ClientPeople?.Select(x => new DisplayVM(x.Id, new ClientPerson { Surname = x.Surname, Forename = x.Forename }.ToString())).OrderBy(x => x.Display).ToList();
                if (people == null)
                    people = new List<DisplayVM>();

                return new DictionaryVM(people, true);
            }
        }

        [UIGroup(nameof(GroupBasic))]
        [UILayout(3, 0)]
        [UIAllarenDictionary(TalteZa.Data.DbDictionaryType.Employee)]
        public int? Creator => Model.CreatorId;

        [UIGroup(nameof(GroupBasic))]
        [UILayout(1, 1, ColumnSizeMode = SizeMode.Small)]
        public DateTime Start
        {
            get => Model.Start.GetValueOrDefault();
            set
            {
                // The duration is taken before Start changes, with missing dates as the default
                // DateTime. Example: Start 9:00 and Finish 10:30 give 1:30, so setting Start to
                // 13:00 moves Finish to 14:30.
                var duration = Model.Finish.GetValueOrDefault() - Model.Start.GetValueOrDefault();
                if (SetValue(() => Model.Start, v => Model.Start = v, value))
                {
                    // Finish is set through its own property so the change goes through SetValue
                    // like any other edit.
                    Finish = Start + duration;
                }
            }
        }

        /// <summary>
        /// For mails the start date is labelled as the sent date and cannot be edited.
        /// </summary>
        public string StartDisplayName => Model.IsMail ? Resources.Names.SentDate : Resources.Names.Start;

        public bool StartCanWrite => !Model.IsMail;

        public bool StartCanRead => FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_DATAROZPOCZECIA);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(2, 1)]
        public DateTime Finish
        {
            get => Model.Finish.GetValueOrDefault();
            set => SetValue(() => Model.Finish, v => Model.Finish = v, value);
        }

        /// <summary>
        /// Finish is hidden for mails as well as when the kind hides it.
        /// </summary>
        public bool FinishCanRead => !Model.IsMail && FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_DATAZAKONCZENIA);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(3, 1)]
        public DateTime Deadline
        {
            // With no stored deadline the finish date is shown; setting a value stores a real
            // deadline.
            get => Model.Deadline ?? Finish;
            set => SetValue(() => Model.Deadline, v => Model.Deadline = v, value);
        }

        public bool DeadlineCanRead => !Model.IsMail && FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_TERMIN);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(4, 0, ColumnSpan = 2)]
        [UIString(UIStringType.LongText)]
        public string CaseTopic => Model.Case?.Topic;

        public bool CaseTopicCanRead => Model.Case != null;

        [UIGroup(nameof(GroupBasic))]
        [UILayout(5, 0, ColumnSpan = 2)]
        [UILabel(LinkProperty = nameof(CaseLink))]
        public string CaseNumber => Model.Case?.Number;

        /// <summary>
        /// The link is given only when the case's kind is found among the event kinds; otherwise it
        /// is null and the label has no link.
        /// </summary>
        public object CaseLink => TalteZa.Data.DbDictionaries.GetEventKind(Model.Case.KindId) != null ? (EntityTypeAndId?)EntityTypeAndId.Create<Event>(Model.CaseId) : null;

        public bool CaseNumberCanRead => Model.Case != null && FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_NUMER);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(6, 0, ColumnSpan = 2)]
        [UILabel(LinkProperty = nameof(ParentLink))]
        [UIString(UIStringType.LongText)]
        public string ParentTopic => Model.Parent?.Topic;

        public bool ParentTopicCanRead => Model.Parent != null;

        public object ParentLink => EntityTypeAndId.Create<Event>(Model.ParentId);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(7, 0, ColumnSpan = 2)]
        [UIListEditor(AllarenListType.Orders, AllowNull = true)]
        [UILabel(LinkCommandName = nameof(Controllers.EventController.OrderLinkCommand))]
        public int? Order
        {
            get => Model.OrderId;
            set => SetValue(() => Model.OrderId, v => Model.OrderId = v, value);
        }

        /// <summary>
        /// The order field is offered only while online.
        /// </summary>
        public bool OrderCanRead => TalteZa.Data.UnitOfWork.Instance.IsOnline && FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_ZLECENIE);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(8, 0, ColumnSpan = 2)]
        [UIString(UIStringType.LongText)]
        public string Topic
        {
            get => Model.Topic;
            set => SetValue(() => Model.Topic, v => Model.Topic = v, value);
        }
        public bool TopicCanRead => FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_TEMAT);

        private DurationsVM _durationsVM;

        [UIGroup(nameof(GroupBasic))]
        [UILayout(9, 0, ColumnSpan = 2)]
        public DurationsVM PlannedWorkedDuration => GetOrCreateChild(ref _durationsVM, () => 
        {
            // Worked time is read-only; a missing value is shown as zero.
            var workedDuration = new DurationVM(() => Model.WorkedDurationInMinutes ?? 0, v => Model.WorkedDurationInMinutes = v) { CanWrite = false };
            // If either duration is null the comparison is false and no colour is set. Example: 90
            // worked against 60 planned shows worked time in the danger colour. The check runs
            // once, when the child is created.
            if (Model.WorkedDurationInMinutes > Model.PlannedDurationInMinutes)
            {
                workedDuration.TextColor = AppColors.Danger.ToColor();
            }

            // Planned time is editable and writes straight to the model in minutes.
            return new DurationsVM() { WorkedDuration = workedDuration, PlannedDuration = new DurationVM(() => Model.PlannedDurationInMinutes ?? 0, v => Model.PlannedDurationInMinutes = v) { CanWrite = true } };
        });

        /// <summary>
        /// The durations row needs online mode, the setting that shows work duration, and both
        /// values present.
        /// </summary>
        public bool PlannedWorkedDurationCanRead => AppContext.IsOnline && TalteZa.Data.Settings.SettingsManager.Current.EventCardShowWorkDuration && Model.PlannedDurationInMinutes.HasValue && Model.WorkedDurationInMinutes.HasValue;

        [UIGroup(nameof(GroupBasic))]
        [UILayout(10, 0, ColumnSpan = 2)]
        public string Place
        {
            get => Model.Place;
            set => SetValue(() => Model.Place, v => Model.Place = v, value);
        }

        public bool PlaceCanRead => FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_MIEJSCE);

        [UIGroup(nameof(GroupBasic))]
        [UILayout(11, 0, ColumnSpan = 2)]
        [UILabel(Show = false)]
        public UserFieldsVM CaseUserFields => GetOrCreateChild(ref _caseUserFields, () => UserFieldsVM.Create<Event>(Model.Case), CaseUserFieldsCanRead);

        public bool CaseUserFieldsCanRead => Model.Case != null;

        private UserFieldsVM _caseUserFields;

        [UIGroup(nameof(GroupBasic))]
        [UILayout(12, 0, ColumnSpan = 2)]
        [UILabel(Show = false)]
        public UserFieldsVM ParentUserFields => GetOrCreateChild(ref _parentUserFields, () => UserFieldsVM.Create<Event>(Model.Parent), ParentUserFieldsCanRead);

        public bool ParentUserFieldsCanRead => Model.Parent != null;

        private UserFieldsVM _parentUserFields;

        [UIGroup(nameof(GroupBasic))]
        [UILayout(13, 0, ColumnSpan = 2)]
        [UILabel(Show = false)]
        public UserFieldsVM Userfields => GetOrCreateChild(ref _userFields, () => UserFieldsVM.Create<Event>(Model));

        private UserFieldsVM _userFields;

        [UIGroup(nameof(GroupBasic))]
        [UILayout(14, 0, ColumnSpan = 2)]
        public string Priority
        {
            // A missing priority is shown as "?".
            get => Model.Priority?.ToString() ?? "?";
            // Text that does not parse as an integer, including "?", stores a null priority.
            set => SetValue(() => Model.Priority?.ToString() ?? "?", v => Model.Priority = DataHelper.TryParse<int>(v, out var i) ? (int?)i : null, value);
        }
        public bool PriorityCanRead
        {
            get
            {
                // The checks run in order and the first that applies decides: offline, an event in
                // Allaren, or a kind that hides the field all hide it.
                if (!TalteZa.Data.UnitOfWork.Instance.IsOnline)
                    return false;

                if (Model.IsInAllaren())
                    return false;

                if (!FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_PRIORYTET))
                    return false;

                // Permission to edit any event shows the field whatever the owner.
                if (AllarenPermissionManager.HasPermission(UprawnienieTyp.EdycjaDowolnegoZdarzenia))
                    return true;

                // Otherwise it is shown only for the user's own event, with the own-event edit
                // permission.
                if (Model.OwnerEmployeeId.HasValue && Model.OwnerEmployeeId == ProfileManager.Instance.Profile.AllarenUserID && AllarenPermissionManager.HasPermission(UprawnienieTyp.EdycjaWlasnegoZdarzenia))
                    return true;

                return false;
            }
        }

        [UIGroup(nameof(GroupBasic))]
        [UIString(UIStringType.LongText)]
        [UILayout(15, 0, ColumnSpan = 2)]
        public string Description
        {
            get => Model.Description;
            set => SetValue(() => Model.Description, v => Model.Description = v, value);
        }

        /// <summary>
        /// The description is hidden for mails.
        /// </summary>
        public bool DescriptionCanRead => !Model.IsMail && FieldsStateHelper.IsVisible(eZdarzeniaKartaPole.ZKP_OPIS);

        #region GroupMail

        [UIGroup(nameof(GroupMail))]
        [UILayout(Row = 0)]
        public string Sender => Model.Mail?.FromAddressName;

        [UIGroup(nameof(GroupMail))]
        [UILayout(Row = 1)]
        public string Receiver => Model.Mail?.ToAddressName;

        #endregion

        /// <summary>
        /// Checks six fields against the kind's obligatory rules; returns false on any error.
        /// </summary>
        internal bool CheckRequiredFields(IModelStateBuilder modelState = null)
        {
            var validator = new ValidationErrorsCollection();

            FieldsStateHelper.ValidateIsObligatory(eZdarzeniaKartaPole.ZKP_TEMAT, Topic, nameof(Topic), validator);
            FieldsStateHelper.ValidateIsObligatory(eZdarzeniaKartaPole.ZKP_OPIS, Description, nameof(Description), validator);
            FieldsStateHelper.ValidateIsObligatory(eZdarzeniaKartaPole.ZKP_KONTRAHENT, Contractor, nameof(Contractor), validator);
            FieldsStateHelper.ValidateIsObligatory(eZdarzeniaKartaPole.ZKP_PRACOWNIK, Employee, nameof(Employee), validator);
            FieldsStateHelper.ValidateIsObligatory(eZdarzeniaKartaPole.ZKP_ZLECENIE, Order, nameof(Order), validator);
            FieldsStateHelper.ValidateIsObligatory(eZdarzeniaKartaPole.ZKP_OSOBAKONTRACHENTA, ClientPerson, nameof(ClientPerson), validator);

            var firstError = validator.Errors.FirstOrDefault();
            if (firstError != null)
            {
                // Only the first error is shown as a message, and focus moves to that field
                // through ActiveMember.
                UIManager.ShowMessage(this, DataStateType.Error, firstError.Item2);
                ActiveMember = firstError.Item1;

                if (modelState != null)
                {
                    // All collected errors, not just the first, go to the model state when one is
                    // passed.
                    validator.ToModelState(modelState);
                }

                return false;
            }

            return true;
        }


        public override void Validate(IModelStateBuilder stateBuilder)
        {
            // Equal dates pass; only a Finish earlier than Start adds an error, and validation
            // goes on so obligatory-field errors are gathered too.
            if (Finish < Start)
            {
                stateBuilder.AddError(nameof(Finish), "Data zakończenia musi być późniejsza niż data rozpoczęcia");
            }
            CheckRequiredFields(stateBuilder); // the card's obligatory fields, as Execute and Cancel check them

            base.Validate(stateBuilder);
        }
    }
}
