/*
 * The flag defaults to true, so a bare [UIRelatedMembersIgnore] ignores related members; pass
 * false to disable it.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public class UIRelatedMembersIgnoreAttribute : Attribute
    {
        public bool IgnoreRelatedMembers { get; }

        public UIRelatedMembersIgnoreAttribute(bool ignoreRelatedMembers = true) => IgnoreRelatedMembers = ignoreRelatedMembers;
    }
}
