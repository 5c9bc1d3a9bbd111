/*
 * Ties one method descriptor to its owning controller and display descriptor. Both related-member
 * flags are resolved once at construction from attribute lookups on this member. Where the method
 * has no attribute, it falls back to a default or to the controller's setting.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Descriptors
{
    /// <summary>
    /// A method of a controller (a command candidate or a related method such as CanX, XIcon, XCaption).
    /// </summary>
    public sealed class UIControllerMethodDescriptor : UIModelMemberDescriptor
    {
        public UIControllerDescriptor Controller { get; }
        public IMethodDescriptor MethodDescriptor { get; }
        public override IMemberDescriptor MemberDescriptor => MethodDescriptor;
        public IUIMemberDisplayDescriptor DisplayDescriptor { get; }

        /// <summary>
        /// The method descriptor's Type is taken as the return type that GetMethod compares
        /// against.
        /// </summary>
        public Type ReturnType => MethodDescriptor.Type;
        public IList<IParameterDescriptor> Parameters => MethodDescriptor.Parameters;
        public override bool CanUseAsRelatedMember { get; }
        public override bool? UseRelatedMembers { get; }

        internal UIControllerMethodDescriptor(UIControllerDescriptor controller, IMethodDescriptor method, IUIMemberDisplayDescriptor memberDisplay)
        {
            Guard.ArgumentNotNull(controller, nameof(controller));
            Guard.ArgumentNotNull(method, nameof(method));

            Controller = controller;
            MethodDescriptor = method;
            DisplayDescriptor = memberDisplay;

            // A method without UIRelatedMemberAttribute can be used as a related member.
            CanUseAsRelatedMember = this.GetAttribute<UIRelatedMemberAttribute>()?.CanUseAsRelatedMember ?? true;

            var ignoreRelatedAttribute = this.GetAttribute<UIRelatedMembersIgnoreAttribute>();
            // The method's own attribute overrides the controller's value, which may itself be
            // null.
            UseRelatedMembers = ignoreRelatedAttribute != null ? !ignoreRelatedAttribute.IgnoreRelatedMembers : controller.UseRelatedMembers;
        }

        public override string ToString() => MethodDescriptor.ToString();
    }
}
