/*
 * Card of one employee assigned to an event. The factory must first call
 * SetInitializationParameters to store the owner's employee id, the initial write flag and the
 * event. InitializeAsync then runs the base initialization and Initialize. Initialize keeps the
 * original instruction and description, then sets the per-field write flags from the realization
 * state, the owner, the assigned employee, the current user and the edit-all permission. Each
 * editable property reads from and writes to Model through SetValue.
 */
using TalteZa.UI.ViewModels;
namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    #region Using Directives
    using System.ComponentModel;
    using System.Threading.Tasks;
    using FenraNix.UI.Annotations;
    using Allaren.API.DTO.Pracownicy.Uprawnienia;
    using Allaren.Data;
    using Allaren.Data.Entities.Core;
    using Allaren.Modules.CRM.Events.Data.Entities;
    using Allaren.Modules.CRM.Events.UI.Annotations.Data.Dictionaries;
    using Allaren.Modules.CRM.Events.UI.Controllers;
    using Allaren.Modules.Profiles.Logic;
    using Allaren.UI.Attributes;
    using Allaren.UI.ViewModels;
    #endregion

    [UIController(typeof(EventEmployeeController))]
    public class EventEmployeeVM : LogicEntityVM<EventEmployee>
    {
        #region Properties (Bussines)

        /// <summary>
        /// Value taken in Initialize, before any edit made through this card; the same holds for
        /// OriginalInstruction below.
        /// </summary>
        internal string OriginalDescription { get; private set; }

        internal string OriginalInstruction { get; private set; }

        /// <summary>
        /// Starts as the value passed to SetInitializationParameters; Initialize only ever raises
        /// it to true and never lowers it.
        /// </summary>
        public bool CanWrite { get; private set; }

        public Event Context { get; private set; }

        /// <summary>
        /// Employee id of the event's owner; null means no owner was given, which opens all fields
        /// in Initialize.
        /// </summary>
        private int? _eventOwnerEmployeeId;

        #region Employee

        [DisplayName("Pracownik")]
        [UILayout(0)]
        [AllarenUIDictionary(AllarenDictionaryType.Employee)]
        public int? Employee
        {
            get => Model.EmployeeId;
            set => this.SetValue(() => Model.EmployeeId,
                                 v => Model.EmployeeId = v,
                                 value);
        }

        [UIBrowsable(false)]
        public bool EmployeeCanWrite => !Model.IsCreated();

        #endregion
        #region Instruction

        [DisplayName("Polecenie")]
        [UILayout(1)]
        [UIString(UIStringType.MultiLine, 1, 12)]
        public string Instruction
        {
            get => Model.Instruction;
            set => this.SetValue(() => Model.Instruction,
                                 v => Model.Instruction = v,
                                 value);
        }

        [UIBrowsable(false)]
        public bool InstructionCanWrite { get; private set; }

        #endregion
        #region Description

        [DisplayName("Opis")]
        [UILayout(2)]
        [UIString(UIStringType.MultiLine, 1, 12)]
        public string Description
        {
            get => Model.Description;
            set => this.SetValue(() => Model.Description,
                                 v => Model.Description = v,
                                 value);
        }

        [UIBrowsable(false)]
        public bool DescriptionCanWrite { get; private set; }

        #endregion
        #region Type

        [DisplayName("Typ")]
        [UILayout(3)]
        public EventEmployeeTypes Type
        {
            get => Model.EType;
            set => this.SetValue(() => Model.EType,
                                 v => Model.EType = v,
                                 value);
        }

        [UIBrowsable(false)]
        public bool TypeCanWrite { get; private set; }

        #endregion
        #region RealizationState

        [DisplayName("Stan realizacji")]
        [UILayout(4)]
        public EventEmployeeRealizationStates RealizationState
        {
            get => Model.ERealizationState;
            set => this.SetValue(() => Model.ERealizationState,
                                 v => Model.ERealizationState = v,
                                 value);
        }

        [UIBrowsable(false)]
        public bool RealizationStateCanWrite { get; private set; }

        #endregion

        #endregion

        #region Methods (Overrided)

        public override string ToString()
        {
            return NetTranslationsHelper._TX("Pracownik zdarzenia");
        }

        [System.Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public EventEmployeeVM()
        {
        }

        /// <remarks>
        /// Must call AllarenAsyncClassFactory method
        /// </remarks>
        public void SetInitializationParameters(int? eventOwnerEmployeeId, bool canWrite, Event context)
        {
            // Initialize reads these values, so this call has to come before InitializeAsync.
            _eventOwnerEmployeeId = eventOwnerEmployeeId;

            CanWrite = canWrite;

            Context = context;
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // The write flags are computed once here; later changes to Employee or
            // RealizationState on the card do not recompute them.
            Initialize();
        }
        
        private void Initialize()
        {
            OriginalDescription = Model.Description;
            OriginalInstruction = Model.Instruction;

            // Fields can be opened only while the realization state is the default one and the
            // assigned employee is not the owner (or there is no owner). Example: owner 5,
            // assigned employee 5 goes to the final else branch, and every field is locked.
            if (Model.ERealizationState == default(EventEmployeeRealizationStates)
                && (!_eventOwnerEmployeeId.HasValue || Model.EmployeeId != _eventOwnerEmployeeId))
            {
                // The permission to edit all employees' events, or a missing owner, opens all four
                // fields and sets CanWrite.
                if (AllarenPermissionManager.HasPermission(UprawnienieTyp.ZdarzeniaWszystkichPracownikowEdycja)
                    || !_eventOwnerEmployeeId.HasValue)
                {
                    InstructionCanWrite = true;
                    DescriptionCanWrite = true;
                    TypeCanWrite = true;
                    RealizationStateCanWrite = true;

                    CanWrite = true;
                }
                else if (_eventOwnerEmployeeId == ProfileManager.Instance.Profile.AllarenUserID)
                {
                    // Reached when the current user owns the event and lacks the edit-all
                    // permission. For another assigned employee, they may set the instruction,
                    // description and type but not the realization state. Example: owner 5,
                    // current user 5, assigned employee 8.
                    if (Model.EmployeeId == ProfileManager.Instance.Profile.AllarenUserID)
                    {
                        //it's me

                        InstructionCanWrite = false;
                        DescriptionCanWrite = false;
                        TypeCanWrite = false;
                        RealizationStateCanWrite = false;
                    }
                    else
                    {
                        //it's not me

                        InstructionCanWrite = true;
                        DescriptionCanWrite = true;
                        TypeCanWrite = true;
                        RealizationStateCanWrite = false;

                        CanWrite = true;
                    }
                }
                else if (Model.EmployeeId == ProfileManager.Instance.Profile.AllarenUserID)
                {
                    //it's me
                    InstructionCanWrite = false;
                    // The current user is the assigned employee but not the owner: instruction and
                    // type stay locked, while description and realization state can be filled in,
                    // and CanWrite is set.
                    DescriptionCanWrite = true;
                    TypeCanWrite = false;
                    RealizationStateCanWrite = true;

                    CanWrite = true;
                }
                else
                {
                    //it's not me
                    InstructionCanWrite = false;
                    // The current user is neither owner nor assigned employee: all four fields are
                    // locked and CanWrite keeps the value passed in.
                    DescriptionCanWrite = false;
                    TypeCanWrite = false;
                    RealizationStateCanWrite = false;
                }
            }
            else
            {
                // The realization state is no longer the default, or the assigned employee is the
                // owner: all four fields are locked and CanWrite keeps the value passed in.
                InstructionCanWrite = false;
                DescriptionCanWrite = false;
                TypeCanWrite = false;
                RealizationStateCanWrite = false;
            }
        }

        #endregion
    }
}
