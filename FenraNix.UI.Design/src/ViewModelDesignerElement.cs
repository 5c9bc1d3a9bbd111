/*
 * Gives each outline element, a model or one of its properties, a list of designer objects for the
 * attributes on its builder. The list is cached together with a copy of the builder list it came
 * from, and it is rebuilt when that copy no longer matches, reusing the designer already made for
 * each builder. Control settings are kept as UIControlSettingAttribute builders looked up by Name.
 * Changes to them are reported to the owning model designer without resetting its property
 * designers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// An element of the document outline of <see cref="ViewModelUnitDesigner"/>: a model (<see cref="ViewModelDesigner"/>) or
    /// one of its properties (<see cref="ViewModelDesignerProperty"/>), with the designers of its attributes.
    /// </summary>
    public abstract class ViewModelDesignerElement
    {
        /// <summary>
        /// Designers built for the builders copied into _attributesFor, in priority order.
        /// </summary>
        private IList<ViewModelDesignerAttribute> _attributes;
        /// <summary>
        /// A copy taken with ToList, so added, removed or reordered builders in the live list are
        /// noticed on the next read.
        /// </summary>
        private IList<DesignViewModelAttributeBuilder> _attributesFor;

        public ViewModelUnitDesigner UnitDesigner { get; }
        public ViewModelDesignerContext Context => UnitDesigner.Context;
        protected abstract DesignViewModelElementBuilder ElementBuilder { get; }

        [UIGroup]
        [UILayout(50)]
        public string GroupGeneral => "General";

        public abstract string Name { get; set; }
        public abstract ViewModelDesignerElement TreeParent { get; }
        public abstract IList<ViewModelDesignerElement> TreeChildren { get; }

        /// <summary>
        /// The designers of the element's attributes, one section each.
        /// </summary>
        [UISections]
        [UILayout(1000)]
        public IList<ViewModelDesignerAttribute> Attributes
        {
            get
            {
                var builders = ElementBuilder.Attributes;
                // The comparison is element by element. Any change of count, order or item
                // rebuilds the designers, but CreateAttributes reuses those whose builder is still
                // present.
                if (_attributes == null || !_attributesFor.SequenceEqual(builders))
                {
                    _attributes = CreateAttributes(builders);
                    _attributesFor = builders.ToList();
                }
                return _attributes;
            }
        }

        /// <summary>
        /// The element is either a model designer or a property with a Designer. Any other subclass
        /// makes this cast throw.
        /// </summary>
        private ViewModelDesigner OwnerDesigner => this as ViewModelDesigner ?? ((ViewModelDesignerProperty)this).Designer;

        protected ViewModelDesignerElement(ViewModelUnitDesigner unitDesigner)
        {
            UnitDesigner = unitDesigner ?? throw new ArgumentNullException(nameof(unitDesigner));
        }

        /// <summary>
        /// The attribute types the element always carries (created in the builder when missing).
        /// </summary>
        protected virtual IEnumerable<Type> GetRequiredAttributes() => Enumerable.Empty<Type>();

        internal void AddAttribute<TAttribute>() where TAttribute : Attribute => ElementBuilder.GetOrCreateAttribute<TAttribute>();
        internal void RemoveAttribute<TAttribute>() where TAttribute : Attribute => ElementBuilder.RemoveAttribute<TAttribute>();
        internal TDesigner GetAttributeByDesignerType<TDesigner>() where TDesigner : ViewModelDesignerAttribute => Attributes.OfType<TDesigner>().FirstOrDefault();

        /// <summary>
        /// Returns null when no setting with this name exists.
        /// </summary>
        internal object GetControlSettingAttributeValue(string name)
            => FindControlSetting(name)?[nameof(UIControlSettingAttribute.Value)];
        /// <summary>
        /// A null value removes the setting, and a missing one makes this return without notifying.
        /// Any other value creates the setting if needed and stores the value.
        /// </summary>
        internal void SetControlSettingAttribute(string name, object value)
        {
            var builder = FindControlSetting(name);
            if (value == null)
            {
                if (builder == null)
                    return;
                ElementBuilder.Attributes.Remove(builder);
            }
            else
            {
                if (builder == null)
                {
                    builder = new DesignViewModelAttributeBuilder(typeof(UIControlSettingAttribute));
                    builder[nameof(UIControlSettingAttribute.Name)] = name;
                    ElementBuilder.Attributes.Add(builder);
                }
                builder[nameof(UIControlSettingAttribute.Value)] = value;
            }

            OwnerDesigner.RaiseOnModelChanged(false);
        }
        /// <summary>
        /// The name is compared with static Equals, so a null stored name matches only a null name.
        /// </summary>
        private DesignViewModelAttributeBuilder FindControlSetting(string name)
            => ElementBuilder.Attributes.FirstOrDefault(x => x.GetAttributeType() == typeof(UIControlSettingAttribute) && Equals(x[nameof(UIControlSettingAttribute.Name)], name));

        /// <summary>
        /// Asks the designer to show the element's model again (the preview is rebuilt from the changed model).
        /// </summary>
        internal void RequestRebuildView()
        {
            UIManager.Refresh(UnitDesigner);
        }

        private IList<ViewModelDesignerAttribute> CreateAttributes(IList<DesignViewModelAttributeBuilder> builders)
        {
            var result = new List<ViewModelDesignerAttribute>();
            // Designers are ordered by the attribute type's priority. The Attributes section lists
            // them in that order, not in builder order.
            foreach (var builder in builders.OrderBy(x => DesignViewHelper.GetAttributePriority(x.GetAttributeType(), false)))
            {
                var existing = _attributes?.FirstOrDefault(x => x.Builder == builder);
                if (existing == null)
                {
                    // The designer is created through its parameterless constructor, which may be
                    // non-public.
                    existing = (ViewModelDesignerAttribute)Activator.CreateInstance(GetAttributeDesignerType(builder.GetAttributeType()), true);
                    // A model element passes null as the property.
                    existing.Initialize(OwnerDesigner, this as ViewModelDesignerProperty, builder);
                }
                result.Add(existing);
            }
            return result;
        }
        private Type GetAttributeDesignerType(Type attributeType)
        {
            // A prototype that names a designer for this attribute type wins over the built-in
            // mappings below. Any other attribute gets the plain designer.
            var prototypeDesigner = Context.Prototypes.FirstOrDefault(x => x.AttributeType == attributeType && x.AttributeDesignerType != null)?.AttributeDesignerType;
            if (prototypeDesigner != null)
                return prototypeDesigner;
            if (attributeType == typeof(UIWindowLayoutAttribute))
                return typeof(ViewModelDesignerWindowLayoutAttribute);
            if (attributeType == typeof(UILayoutAttribute))
                return typeof(ViewModelDesignerPropertyLayoutAttribute);
            if (attributeType == typeof(UIListColumnAttribute))
                return typeof(ViewModelDesignerListColumnAttribute);
            return typeof(ViewModelDesignerAttribute);
        }

        public override string ToString() => Name ?? string.Empty;
    }
}
