/*
 * Holds a captioned text value that is edited either as plain text or as a password. Value and
 * Password read and write the same _value field, and IsPassword decides which of ValueCanRead and
 * PasswordCanRead is true.
 */
using FenraNix.UI.Annotations;

namespace Allaren.App.Controllers
{
    public class TextValueDialog
    {
        private string _value;

        public string Caption { get; set; }
        public bool IsPassword { get; set; }

        [UILayout(16)]
        [UILabel(Show = false)]
        public string Value
        {
            get => _value;
            set => _value = value;
        }
        public bool ValueCanRead => !IsPassword;

        [UILayout(21)]
        [UILabel(Show = false)]
        [UIString(UIStringType.Password)]
        public string Password
        {
            get => _value;
            set => _value = value;
        }

        public bool PasswordCanRead => IsPassword;


        [UIIcon(typeof(AppIcons), "Ok")]
        public void Ok()
        {
        }


        public override string ToString()
        {
            return Caption;
        }
    }
}
