/*
 * Base for UI model member descriptors. It passes the name and attribute queries on to the wrapped
 * member descriptor and exposes the related-member options.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Descriptors
{
    public abstract class UIModelMemberDescriptor
    {
        public string Name => MemberDescriptor.Name;
        public abstract IMemberDescriptor MemberDescriptor { get; }

        public abstract bool CanUseAsRelatedMember { get; }
        public abstract bool? UseRelatedMembers { get; }

        /// <summary>
        /// The internal constructor allows subclasses only inside this assembly.
        /// </summary>
        internal UIModelMemberDescriptor()
        {
        }

        public bool HasAttribute<T>() where T : Attribute => MemberDescriptor.HasAttribute<T>();
        public T GetAttribute<T>() where T : Attribute => MemberDescriptor.GetAttribute<T>();
        public IEnumerable<T> GetAttributes<T>() where T : Attribute => MemberDescriptor.GetAttributes<T>();
    }
}
