namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A control member set to a value after the control is created (UIControlSettingAttribute).
    /// </summary>
    public class UIControlCustomSetting
    {
        public string ControlMemberName { get; }
        public object Value { get; }

        public UIControlCustomSetting(string controlMemberName, object value)
        {
            ControlMemberName = controlMemberName;
            Value = value;
        }
    }
}
