/*
 * Keeps a model designer's property list and its caches in step with the builder. New properties
 * come in through AddProperty, and related properties get a name and type from their root property
 * and a RelatedPropertyAttribute. Reordering moves a property among its non-related siblings in
 * the same group. Every structural change goes through RaiseOnStructureChanged: SortProperties
 * moves related properties back behind their roots, then RaiseOnModelChanged clears the cached
 * optimized builder and tree children, notifies attribute and property designers, and increments
 * the unit designer's version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public partial class ViewModelDesigner
    {
        private void GoToOrAddCaption()
        {
            // Nothing is done with the returned name: the caption is selected if it exists, or
            // created as a string property with Source "Expression".
            AddAndGoToRelatedProperty("Caption", typeof(string));
        }

        /// <summary>
        /// The name match is exact and case-sensitive. An existing property is only selected, and
        /// its type is not checked against the type given here.
        /// </summary>
        private string AddAndGoToRelatedProperty(string relatedPropertyName, Type type)
        {
            var property = Properties.FirstOrDefault(x => x.Name == relatedPropertyName);
            if (property != null)
                UnitDesigner.Select(property);

            else
            {
                var builder = new DesignViewModelPropertyBuilder(type, relatedPropertyName)
                {
                    Source = "Expression",
                    Expression = null
                };
                AddProperty(builder);
            }

            return relatedPropertyName;
        }

        /// <summary>
        /// Returns null when the model itself has no name, so nothing is added. Without a given
        /// name, one is derived from the root property. For root "Items": a suffix "CanRead" gives
        /// "ItemsCanRead", an attribute property "SelectedProperty" gives "ItemsSelected", and
        /// "Mode" gives "ItemsMode".
        /// </summary>
        internal string AddAndGoToRelatedProperty(ViewModelDesignerProperty rootProperty, string relatedPropertyName, string attributePropertyName, RelatedPropertyAttribute info)
        {
            if (String.IsNullOrEmpty(Name))
                return null;

            if (String.IsNullOrEmpty(relatedPropertyName))
            {
                // With no root property the name starts as null, and C# concatenation treats that
                // as empty, so the name becomes just the suffix or attribute part.
                relatedPropertyName = rootProperty != null ? rootProperty.Name : null;
                if (!String.IsNullOrEmpty(info?.Suffix))
                    relatedPropertyName += info.Suffix;
                else if (attributePropertyName.EndsWith("Property"))
                    relatedPropertyName += attributePropertyName.Substring(0, attributePropertyName.Length - "Property".Length);
                else
                    relatedPropertyName += attributePropertyName;
            }

            var property = Properties.FirstOrDefault(x => x.Name == relatedPropertyName);
            if (property != null)
                UnitDesigner.Select(property);

            else
            {
                // CanRead and CanWrite related properties are made boolean and get the expression
                // "true", so the root stays readable and writable until edited.
                var isBoolSuffix = info?.Suffix == "CanRead" || info?.Suffix == "CanWrite";

                // The default type is the attribute's declared type, then boolean for the
                // CanRead/CanWrite suffixes, then object. A null result at any step falls through
                // to the next.
                var type = (info?.Type != null ? DesignViewModelTypeInfo.FromType(info.Type) : null)
                           ?? (isBoolSuffix ? DesignViewModelTypeInfo.Boolean : null)
                           ?? DesignViewModelTypeInfo.Object;

                // Source type
                switch (info?.TypeSource ?? RelatedPropertyTypeSource.None)
                {
                    // The type source, when set and the root has type info, overrides the default
                    // type chosen above.
                    case RelatedPropertyTypeSource.Type:
                    {
                        var sourceType = rootProperty?.Builder.TypeInfo;
                        if (sourceType != null)
                            type = sourceType;
                        break;
                    }
                    case RelatedPropertyTypeSource.CollectionItemType:
                    {
                        var sourceType = rootProperty?.Builder.TypeInfo;
                        if (sourceType != null)
                        {
                            // An object-typed root filled from SQL has no known item type, so
                            // items are treated as IDynamicModel.
                            if (sourceType.Type == typeof(object) && rootProperty?.Source == "Sql")
                                type = DesignViewModelTypeInfo.FromType(typeof(IDynamicModel));
                            else
                                type = sourceType.ToItemType();
                        }
                        break;
                    }
                    case RelatedPropertyTypeSource.CollectionType:
                    {
                        var sourceType = rootProperty?.Builder.TypeInfo;
                        if (sourceType != null)
                        {
                            if (sourceType.Type == typeof(object) && rootProperty?.Source == "Sql")
                                type = DesignViewModelTypeInfo.FromType(typeof(IList<IDynamicModel>));
                            else
                            {
                                // The type is reduced to its item type first and then wrapped
                                // again, so the result is a collection of the root's items whether
                                // the root was an item or a collection.
                                type = sourceType.ToItemType();
                                type = type.ToCollectionType();
                            }
                        }

                        break;
                    }
                }

                // One-way related properties are computed from an expression; others get Source
                // "None".
                var builder = new DesignViewModelPropertyBuilder(type, relatedPropertyName)
                {
                    Source = info?.IsOneWay == true ? "Expression" : "None",
                    Expression = isBoolSuffix ? "true" : null
                };
                AddProperty(builder);
            }

            return relatedPropertyName;
        }

        /// <summary>
        /// The new property is selected only after the structure change, which sorts the list and
        /// notifies all designers.
        /// </summary>
        internal void AddProperty(DesignViewModelPropertyBuilder propertyBuilder)
        {
            var designerProperty = new ViewModelDesignerProperty(this, propertyBuilder);
            Properties.Add(designerProperty);
            RaiseOnStructureChanged();
            UnitDesigner.Select(designerProperty);
        }

        /// <summary>
        /// The order is the index among non-related properties with the same ParentGroupName. A
        /// related property, or one not in the list, gets -1.
        /// </summary>
        internal int GetPropertyOrder(ViewModelDesignerProperty property)
        {
            var parentGroupName = property.ParentGroupName;
            var properties = Properties.Where(x => !x.IsRelatedProperty && x.ParentGroupName == parentGroupName).ToList();
            return properties.IndexOf(property);
        }
        /// <summary>
        /// The value is clamped to the sibling range. With 3 siblings, 7 becomes 2. The property
        /// then takes the full-list position of the sibling now at that order.
        /// </summary>
        internal void SetPropertyOrder(ViewModelDesignerProperty property, int value)
        {
            var order = GetPropertyOrder(property);
            if (order != value)
            {
                var parentGroupName = property.ParentGroupName;
                var properties = Properties.Where(x => !x.IsRelatedProperty && x.ParentGroupName == parentGroupName).ToList();
                if (properties.Count <= 1)
                    return;

                value = Math.Max(0, Math.Min(properties.Count - 1, value));
                if (order != value)
                {
                    // The index is read before removal. Moving forward, for example from full
                    // index 1 to a sibling at 4: after removal the sibling is at 3, so inserting
                    // at 4 lands just after it. Moving back, for example from 4 to a sibling at 1:
                    // inserting at 1 lands just before it. Either way the property ends at the
                    // requested order.
                    var index = Properties.IndexOf(properties[value]);
                    Properties.Remove(property);
                    Properties.Insert(index, property);
                    RaiseOnStructureChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RaiseOnStructureChanged(bool resetProperties = true)
        {
            // Sorting comes first so that the designers notified below see related properties
            // already next to their roots.
            SortProperties();
            RaiseOnModelChanged(resetProperties);
        }
        /// <summary>
        /// SetControlSettingAttribute passes false: only attribute designers are notified then, and
        /// the property designers are left as they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RaiseOnModelChanged(bool resetProperties)
        {
            ClearCache();

            foreach (var designerAttribute in Attributes)
                designerAttribute.OnModelChanged();
            if (resetProperties)
            {
                foreach (var designerProperty in Properties)
                    designerProperty.OnModelChanged();
            }

            // The version is raised last, after all caches and designers reflect the change.
            UnitDesigner.IncrementVersion();
        }

        private IList<ViewModelDesignerProperty> CreateProperties()
        {
            // Each property builder is wrapped in a designer property. The third mapping goes from
            // a designer back to its builder, and the second throws NotSupportedException.
            var result = Builder.Properties.ToTransformProxyList(x => new ViewModelDesignerProperty(this, x), y => throw new NotSupportedException(), z => z.Builder);
            return result;
        }
        /// <summary>
        /// Each root's related properties are placed directly after it, sorted by name. Those
        /// without a root go to the start of the list.
        /// </summary>
        private void SortProperties()
        {
            var relatedPropertiesGroups = Properties.Where(x => x.IsRelatedProperty).GroupBy(x => x.RootProperty);
            foreach (var relatedPropertiesGroup in relatedPropertiesGroups)
            {
                var index = relatedPropertiesGroup.Key != null ? Properties.IndexOf(relatedPropertiesGroup.Key) : -1;
                foreach (var relatedProperty in relatedPropertiesGroup.OrderBy(x => x.Name))
                {
                    index++;
                    var currentIndex = Properties.IndexOf(relatedProperty);
                    if (currentIndex != index)
                    {
                        // Removing an item that sits before the target shifts the target left by
                        // one. Example: root at 5 and related property at 1 gives index 6, which
                        // becomes 5; after removal the root is at 4, so the insert at 5 follows
                        // it.
                        if (currentIndex < index)
                            index--;
                        Properties.RemoveAt(currentIndex);
                        Properties.Insert(index, relatedProperty);
                    }
                }
            }
        }
        private void ClearBuilderDependencies()
        {
            // Drops the property list that was built over the current builder.
            _properties = null;
        }

        private void ClearCache()
        {
            _optimizedBuilder = null;
            _treeChildren = null;
        }

        /// <summary>
        /// A group returns itself. Any other property returns its parent group, which may be null.
        /// </summary>
        internal ViewModelDesignerProperty GetGroup(ViewModelDesignerProperty property)
        {
            if (property == null)
                return null;
            if (!property.IsGroupProperty)
                property = property.ParentGroupProperty;
            return property;
        }
        /// <summary>
        /// Names are compared exactly. With "Property1" and "Property2" taken, "Property" gives
        /// "Property3". With noNumber, the bare prefix is tried first, so "Property" is returned if
        /// it is free.
        /// </summary>
        internal string GetNextPropertyName(string prefix, bool noNumber = false)
        {
            int i = noNumber ? 0 : 1;
            while (Properties.Any(x => !String.IsNullOrEmpty(x.Name) && x.Name.Equals(prefix + (i == 0 ? "" : i.ToString(CultureInfo.InvariantCulture)))))
                i++;

            return i == 0 ? prefix : prefix + i.ToString(CultureInfo.InvariantCulture);
        }
    }
}
