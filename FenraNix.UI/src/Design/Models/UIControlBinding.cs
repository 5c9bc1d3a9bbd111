/*
 * Pairs a control member name with a model property and a one-way flag. Values are stored as
 * given, without null checks, and cannot be changed afterwards.
 */
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A control member bound to a model member (UIControlBindingAttribute).
    /// </summary>
    public class UIControlBinding
    {
        public string ControlMemberName { get; }
        public IPropertyDescriptor ModelMember { get; }
        public bool OneWayBinding { get; }

        public UIControlBinding(string controlMemberName, IPropertyDescriptor modelMember, bool oneWay)
        {
            ControlMemberName = controlMemberName;
            ModelMember = modelMember;
            OneWayBinding = oneWay;
        }
    }
}
