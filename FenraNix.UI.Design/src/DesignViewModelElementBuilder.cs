/*
 * Base for model and property builders that holds a name and a list of attribute builders. It
 * copies those builders, turns them into Attribute instances with a uniqueness check, and finds,
 * adds or removes them by attribute type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class DesignViewModelElementBuilder
    {
        public string Name { get; set; }
        public IList<DesignViewModelAttributeBuilder> Attributes { get; } = new List<DesignViewModelAttributeBuilder>();

        public DesignViewModelElementBuilder() { }
        /// <summary>
        /// Attribute builders are copied one by one, so the copy's list and items can be edited
        /// independently of the source's.
        /// </summary>
        public DesignViewModelElementBuilder(DesignViewModelElementBuilder source)
        {
            Name = source.Name;
            Attributes.AddRange(source.Attributes.Select(x => new DesignViewModelAttributeBuilder(x)));
        }

        /// <summary>
        /// Stops at the first attribute whose builder fails, leaving its message in stateBuilder,
        /// and returns false. Successful attributes are appended to the caller's list, and line
        /// grows by one each.
        /// </summary>
        protected bool TryCreateAttributes(List<Attribute> attributes, DataStateBuilder stateBuilder, ref int line)
        {
            using (stateBuilder.BeginMemberSection(nameof(Attributes)))
            {
                var attrTypes = new HashSet<object>();

                foreach (var item in Attributes)
                {
                    using (stateBuilder.BeginItemSection(item))
                    {
                        var attribute = item.TryCreate(stateBuilder, ref line);
                        if (attribute == null)
                            return false;

                        // Duplicates are detected by Attribute.TypeId, which by default is the
                        // attribute's Type. Two attributes of the same type conflict unless that
                        // attribute overrides TypeId.
                        if (!attrTypes.Add(attribute.TypeId))
                        {
                            stateBuilder.Add(DataStateType.Error, "Attribute \"" + attribute.GetType().Name + " is not unique.");
                            return false;
                        }

                        attributes.Add(attribute);
                        line++;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Only attributes whose runtime type is public are kept, and TupleElementNamesAttribute is
        /// skipped.
        /// </summary>
        internal void AddAttributes(IEnumerable<Attribute> attributes)
        {
            foreach (var attr in attributes)
            {
                if (attr.GetType().IsPublic)
                {
                    if (attr is System.Runtime.CompilerServices.TupleElementNamesAttribute)
                        continue;

                    var item = new DesignViewModelAttributeBuilder(attr);
                    Attributes.Add(item);
                }
            }
        }
        internal DesignViewModelAttributeBuilder GetOrCreateAttribute<TAttribute>() where TAttribute : Attribute => GetOrCreateAttribute(typeof(TAttribute));
        /// <summary>
        /// Returns the first builder whose type is attributeType or derives from it. Otherwise it
        /// appends a new builder for attributeType and returns that.
        /// </summary>
        internal DesignViewModelAttributeBuilder GetOrCreateAttribute(Type attributeType)
        {
            var builder = GetAttribute(attributeType);
            if (builder == null)
            {
                builder = new DesignViewModelAttributeBuilder(attributeType);
                Attributes.Add(builder);
            }
            return builder;
        }

        internal DesignViewModelAttributeBuilder GetAttribute<TAttribute>() where TAttribute : Attribute => GetAttribute(typeof(TAttribute));
        internal DesignViewModelAttributeBuilder GetAttribute(Type attributeType) => Attributes.FirstOrDefault(x => attributeType.IsAssignableFrom(x.GetAttributeType()));

        internal bool RemoveAttribute<TAttribute>() where TAttribute : Attribute => RemoveAttribute(typeof(TAttribute));
        /// <summary>
        /// Unlike GetAttribute, this matches the exact type only and removes just the first match.
        /// It returns whether anything was removed.
        /// </summary>
        internal bool RemoveAttribute(Type attributeType)
        {
            var index = Attributes.IndexOf(x => x.GetAttributeType() == attributeType);
            if (index >= 0)
            {
                Attributes.RemoveAt(index);
                return true;
            }
            return false;
        }
    }
}
