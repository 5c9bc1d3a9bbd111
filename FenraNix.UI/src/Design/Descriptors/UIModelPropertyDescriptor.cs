/*
 * Wraps a model property's binding descriptor together with its display descriptor and owning
 * model. It exposes the property type, its read-only state and the related-member options.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Descriptors
{
    public sealed class UIModelPropertyDescriptor : UIModelMemberDescriptor
    {
        public UIModelDescriptor Model { get; }

        public IPropertyDescriptor BindingDescriptor { get; }
        public override IMemberDescriptor MemberDescriptor => BindingDescriptor;
        public IUIMemberDisplayDescriptor DisplayDescriptor { get; }

        public Type PropertyType => BindingDescriptor.Type;
        /// <summary>
        /// A property counts as read-only when its binding descriptor has no setter.
        /// </summary>
        public bool IsReadOnly => BindingDescriptor.Setter == null;
        public override bool CanUseAsRelatedMember { get; }
        public override bool? UseRelatedMembers { get; }


        internal UIModelPropertyDescriptor(UIModelDescriptor model, IPropertyDescriptor member, IUIMemberDisplayDescriptor memberDisplay)
        {
            Guard.ArgumentNotNull(model, nameof(model));
            Guard.ArgumentNotNull(memberDisplay, nameof(memberDisplay));

            Model = model;
            BindingDescriptor = member;
            DisplayDescriptor = memberDisplay;

            // This defaults to true unless a related-member attribute says otherwise. Attribute
            // lookups go through BindingDescriptor, so it must be assigned before this line.
            CanUseAsRelatedMember = this.GetAttribute<UIRelatedMemberAttribute>()?.CanUseAsRelatedMember ?? true;

            var ignoreRelatedAttribute = this.GetAttribute<UIRelatedMembersIgnoreAttribute>();
            // An ignore attribute inverts its flag, so IgnoreRelatedMembers true gives false.
            // Without that attribute, the owning model's setting is used.
            UseRelatedMembers = ignoreRelatedAttribute != null ? !ignoreRelatedAttribute.IgnoreRelatedMembers : model.UseRelatedMembers;
        }
    }
}
