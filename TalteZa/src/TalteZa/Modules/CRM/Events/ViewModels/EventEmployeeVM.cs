/*
 * Edit dialog for one employee assigned to an event. Each property reads and writes the wrapped
 * EventEmployee through SetValue. The constructor decides once which fields may be edited, based
 * on the realization state, the event owner and the logged-in profile's user id. The Ok action
 * refuses to close while no employee is chosen.
 */
using System;
using System.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.UI.Attributes;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    [UINavigationMenu(new string[] { "Ok" })]
    [UIController(typeof(EventEmployeeController))]
    public class EventEmployeeVM : LogicEntityVM<EventEmployee>
    {
        // Snapshots of the description and instruction, taken in the constructor before any edit.
        // They keep the values the model had when the dialog opened.
        internal string OriginalDescription { get; }
        internal string OriginalInstruction { get; }

        [UILayout(0)]
        [DisplayName("Pracownik")]
        [UIVendoDictionary(TalteZa.Data.DbDictionaryType.Employee, false, SupportsDbDictionarySearchFilter.FromDbType)]
        public int? Employee
        {
            get { return Model.EmployeeId; }
            set { SetValue(() => Model.EmployeeId, v => Model.EmployeeId = v, value); }
        }

        [UIBrowsable(false)]
        public bool EmployeeCanWrite => !Model.IsCreated();

        [UILayout(1)]
        [DisplayName("Polecenie")]
        [UIString(UIStringType.MultiLine)]
        public string Instruction
        {
            get { return Model.Instruction; }
            set { SetValue(() => Model.Instruction, v => Model.Instruction = v, value); }
        }

        [UIBrowsable(false)]
        public bool InstructionCanWrite { get; }

        [UILayout(2)]
        [DisplayName("Opis")]
        [UIString(UIStringType.MultiLine)]
        public string Description
        {
            get { return Model.Description; }
            set { SetValue(() => Model.Description, v => Model.Description = v, value); }
        }

        [UIBrowsable(false)]
        public bool DescriptionCanWrite { get; }

        [UILayout(3)]
        [DisplayName("Typ")]
        public EventEmployeeTypes Type
        {
            get { return Model.EType; }
            set { SetValue(() => Model.EType, v => Model.EType = v, value); }
        }

        [UIBrowsable(false)]
        public bool TypeCanWrite { get; }

        [UILayout(4)]
        [DisplayName("Stan realizacji")]
        public EventEmployeeRealizationStates RealizationState
        {
            get { return Model.ERealizationState; }
            set { SetValue(() => Model.ERealizationState, v => Model.ERealizationState = v, value); }
        }

        [UIBrowsable(false)]
        public bool RealizationStateCanWrite { get; }

        [UIAction(Behavior = UIActionBehavior.ValidateAndClose)]
        [UIIcon(typeof(AppIcons), nameof(Ok))]
        public void Ok()
        {
            // Ok is a validate-and-close action, so throwing here keeps the dialog open and
            // reports the message.
            if (Employee == null)
                throw new Exception("Nie wybrano pracownika");
        }

        public override string ToString() => "Pracownik zdarzenia";

        public EventEmployeeVM(EventEmployee model, int? eventOwnerEmployeeId)
            : base(model)
        {
            OriginalDescription = model.Description;
            OriginalInstruction = model.Instruction;

            // Once the assignment is no longer in realization, every field is read-only, whoever
            // is logged in.
            if (model.ERealizationState != EventEmployeeRealizationStates.InRealization)
            {
                InstructionCanWrite = false;
                DescriptionCanWrite = false;
                TypeCanWrite = false;
                RealizationStateCanWrite = false;
            }
            else
            {
                // With no owner given, nothing restricts the edit, so all four fields are
                // writable.
                if (eventOwnerEmployeeId == null)
                {
                    InstructionCanWrite = true;
                    DescriptionCanWrite = true;
                    TypeCanWrite = true;
                    RealizationStateCanWrite = true;
                }
                else if (eventOwnerEmployeeId == Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID &&
                         model.EmployeeId == Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID)
                {
                    InstructionCanWrite = false;
                    DescriptionCanWrite = false;
                    TypeCanWrite = false;
                    RealizationStateCanWrite = false;
                }
                else if (eventOwnerEmployeeId == Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID &&
                         model.EmployeeId != Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID)
                {
                    InstructionCanWrite = true;
                    DescriptionCanWrite = true;
                    TypeCanWrite = true;
                    RealizationStateCanWrite = false;
                }
                else if (eventOwnerEmployeeId != Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID &&
                         model.EmployeeId == Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID)
                {
                    InstructionCanWrite = false;
                    DescriptionCanWrite = true;
                    TypeCanWrite = false;
                    RealizationStateCanWrite = true;
                }
                else
                {
                    InstructionCanWrite = false;
                    DescriptionCanWrite = false;
                    TypeCanWrite = false;
                    RealizationStateCanWrite = false;
                }
            }
        }
    }
}
