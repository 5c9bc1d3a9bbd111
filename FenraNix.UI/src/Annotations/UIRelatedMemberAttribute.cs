/*
 * Marks whether a method or property can be used as a related member; the constructor requires the
 * flag.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class UIRelatedMemberAttribute : Attribute
    {
        public bool CanUseAsRelatedMember { get; }

        public UIRelatedMemberAttribute(bool canUseAsRelatedMember) => CanUseAsRelatedMember = canUseAsRelatedMember;
    }
}
