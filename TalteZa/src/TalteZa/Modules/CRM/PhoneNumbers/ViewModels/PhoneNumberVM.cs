/*
 * Edit form for one PhoneNumber entity. Three group-header properties return fixed captions placed
 * at layout positions 0 to 2, and each field is placed into a group by UIGroup name and row.
 * Getters read straight from the wrapped Model. Setters pass getter and setter lambdas to
 * SetValue, so the change is written to the entity through the base class. Nullable entity flags
 * show as false while unset. ToString gives the display text, with a fallback caption for a new
 * number that is still empty.
 */
namespace TalteZa.Modules.CRM.PhoneNumbers.ViewModels
{
    using TalteZa.Entities;
    using TalteZa.Modules.CRM.PhoneNumbers.Controllers;
    using TalteZa.UI.ViewModels;
    using ELMEVEX.UI.Attributes;

    [UIController(typeof(PhoneNumberController))]
    public class PhoneNumberVM : LogicEntityVM<PhoneNumber>
    {
        /// <summary>
        /// Group header property: the UIGroup("BasicGroup") attributes below refer to it by this
        /// name, so renaming it breaks the grouping.
        /// </summary>
        [UILayout(0)]
        public string BasicGroup
        {
            get
            {
                return "Dane podstawowe";
            }
        }

        /// <summary>
        /// Header for the type flags; UIGroup("TypesGroup") must match this property name.
        /// </summary>
        [UILayout(1)]
        public string TypesGroup
        {
            get
            {
                return "Rodzaj";
            }
        }

        /// <summary>
        /// Header for the consent flags; UIGroup("OtherGroup") must match this property name.
        /// </summary>
        [UILayout(2)]
        public string OtherGroup
        {
            get { return "Pozostałe"; }
        }

        [UIGroup("BasicGroup")]
        [UILayout(Row = 0)]
        public string Number
        {
            get
            {
                return this.Model.Number;
            }
            set
            {
                this.SetValue("Number", () => this.Model.Number, (v) => this.Model.Number = v, value);

                // NormalizedNumber gets the raw input unchanged and outside SetValue, on every
                // set, even when Number did not change.
                this.Model.NormalizedNumber = value;
            }
        }

        [UIGroup("BasicGroup")]
        [UILayout(Row = 1)]
        public string InternalNumber
        {
            get
            {
                return this.Model.InternalNumber;
            }
            set
            {
                this.SetValue("InternalNumber", () => this.Model.InternalNumber, (v) => this.Model.InternalNumber = v, value);
            }
        }

        [UIGroup("BasicGroup")]
        [UILayout(Row = 2)]
        public string Notes
        {
            get
            {
                return this.Model.Notes;
            }
            set
            {
                this.SetValue("Notes", () => this.Model.Notes, (v) => this.Model.Notes = v, value);
            }
        }

        [UIGroup("TypesGroup")]
        [UILayout(Row = 0)]
        public bool IsPhone
        {
            get
            {
                // A null IsPhone reads as false, the same result GetValueOrDefault gives for the
                // other flags.
                if (!this.Model.IsPhone.HasValue)
                {
                    return false;
                }

                return this.Model.IsPhone.Value;
            }
            set
            {
                // Writing through this setter stores a plain bool, so after an edit the stored
                // flag is true or false rather than null.
                this.SetValue("IsPhone", () => this.Model.IsPhone, (v) => this.Model.IsPhone = v, value);
            }
        }

        [UIGroup("TypesGroup")]
        [UILayout(Row = 1)]
        public bool IsFax
        {
            get
            {
                return this.Model.IsFax.GetValueOrDefault();
            }
            set
            {
                this.SetValue("IsFax", () => this.Model.IsFax, (v) => this.Model.IsFax = v, value);
            }
        }

        [UIGroup("TypesGroup")]
        [UILayout(Row = 2)]
        public bool IsCellPhone
        {
            get
            {
                return this.Model.IsCellPhone.GetValueOrDefault();
            }
            set
            {
                this.SetValue("IsCellPhone", () => this.Model.IsCellPhone, (v) => this.Model.IsCellPhone = v, value);
            }
        }

        [UIGroup("TypesGroup")]
        [UILayout(Row = 3)]
        public bool IsSms
        {
            get
            {
                return this.Model.IsSms.GetValueOrDefault();
            }
            set
            {
                this.SetValue("IsSms", () => this.Model.IsSms, (v) => this.Model.IsSms = v, value);
            }
        }

        [UIGroup("TypesGroup")]
        [UILayout(Row = 4)]
        public bool IsUnofficial
        {
            get
            {
                return this.Model.IsUnofficial.GetValueOrDefault();
            }
            set
            {
                this.SetValue("IsUnofficial", () => this.Model.IsUnofficial, (v) => this.Model.IsUnofficial = v, value);
            }
        }

        /// <summary>
        /// Consent flags for commercial information and newsletters; unset values show as false.
        /// </summary>
        [UIGroup("OtherGroup")]
        [UILayout(Row = 0)]
        public bool AllowSendCommercialInformation
        {
            get
            {
                return this.Model.AllowSendCommercialInformation.GetValueOrDefault();
            }
            set
            {
                this.SetValue("AllowSendCommercialInformation", () => this.Model.AllowSendCommercialInformation, (v) => this.Model.AllowSendCommercialInformation = v, value);
            }
        }

        [UIGroup("OtherGroup")]
        [UILayout(Row = 1)]
        public bool AllowSendMessagesAndNewsletters
        {
            get
            {
                return this.Model.AllowSendMessagesAndNewsletters.GetValueOrDefault();
            }
            set
            {
                this.SetValue("AllowSendMessagesAndNewsletters", () => this.Model.AllowSendMessagesAndNewsletters, (v) => this.Model.AllowSendMessagesAndNewsletters = v, value);
            }
        }

        /// <summary>
        /// The base class holds the entity as Model; this constructor adds nothing.
        /// </summary>
        public PhoneNumberVM(PhoneNumber model)
            : base(model)
        {
            
        }

        public override string ToString()
        {
            // An entity with an Id shows its number as is, even when empty. One without an Id
            // shows the fixed new-number caption until Number has text: a new entity with Number
            // "" gives the caption, and with "123" it gives "123".
            if (this.Model.Id.HasValue)
            {
                return this.Model.Number;
            }
            else
            {
                return string.IsNullOrEmpty(this.Model.Number) ? "Nowy numer telefonu" : this.Model.Number;
            }
        }
    }
}
