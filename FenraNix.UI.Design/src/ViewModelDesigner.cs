/*
 * Designer element for one view model. It wraps a DesignViewModelBuilder and exposes its name and
 * caption settings as editable properties. Edits are written straight to the builder and then
 * clear the cached data via ClearCache. The property list and tree children are built lazily from
 * the builder and cached. The model that is first in the unit designer's model list is treated as
 * the root: its name is read-only, and it gets no font, colour or background attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Components.Styles;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public partial class ViewModelDesigner : ViewModelDesignerElement, IGridRowObjectStyleProvider
    {
        private DesignViewModelBuilder _builder;
        private DesignViewModelBuilder _optimizedBuilder;
        private IList<ViewModelDesignerProperty> _properties;
        private IList<ViewModelDesignerElement> _treeChildren;

        public DesignViewModelBuilder Builder
        {
            get => _builder;
            internal set
            {
                // Null is rejected. Re-assigning the same builder keeps the caches.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (_builder != value)
                {
                    _builder = value;
                    ClearBuilderDependencies();
                    ClearCache();
                }
            }
        }

        protected override DesignViewModelElementBuilder ElementBuilder => Builder;
        /// <summary>
        /// Built once from Builder on first use and then reused.
        /// </summary>
        internal DesignViewModelBuilder OptimizedBuilder => _optimizedBuilder ?? (_optimizedBuilder = Builder.ToOptimized(false));

        public IList<ViewModelDesignerProperty> Properties
        {
            get
            {
                if (_properties == null)
                {
                    // Sorting happens once, right after creation, so the cached list stays in
                    // sorted order.
                    _properties = CreateProperties();
                    SortProperties();
                }
                return _properties;
            }
        }
        /// <summary>
        /// Identity comparison with the first model of the unit; with no models, FirstOrDefault
        /// gives null and this is false.
        /// </summary>
        public bool IsRoot => UnitDesigner.Builder.Models.FirstOrDefault() == Builder;
        public override ViewModelDesignerElement TreeParent => null;
        /// <summary>
        /// Top-level entries are the properties not placed under a group property; grouped ones
        /// hang below their group instead.
        /// </summary>
        public override IList<ViewModelDesignerElement> TreeChildren => _treeChildren ?? (_treeChildren = Properties.Where(x => x.ParentGroupProperty == null).Cast<ViewModelDesignerElement>().ToList());

        [UIGroup("GroupGeneral")]
        [UILayout(53)]
        public override string Name
        {
            get => Builder.Name;
            set
            {
                // The text is turned into an identifier before comparing, so input that maps to
                // the current name changes nothing and keeps the cache.
                value = value.ToIdentifier();
                if (!String.Equals(Builder.Name, value, StringComparison.Ordinal))
                {
                    Builder.Name = value;
                    ClearCache();
                }
            }
        }
        public bool NameCanWrite => !IsRoot;
        [UIGroup("GroupGeneral")]
        [UILayout(70)]
        public string Caption
        {
            get => Builder.Caption;
            set
            {
                // Blank or whitespace captions are stored as null.
                if (String.IsNullOrWhiteSpace(value))
                    value = null;

                if (!String.Equals(Builder.Caption, value, StringComparison.Ordinal))
                {
                    Builder.Caption = value;
                    ClearCache();
                }
            }
        }
        [UIGroup("GroupGeneral")]
        [UILayout(87)]
        public string CaptionProperty
        {
            get => Builder.CaptionPropertyName;
            set
            {
                if (!String.Equals(Builder.CaptionPropertyName, value, StringComparison.Ordinal))
                {
                    Builder.CaptionPropertyName = value;
                    ClearCache();
                }
            }
        }
        public Action CaptionPropertyLink => GoToOrAddCaption;

        public ViewModelDesigner(ViewModelUnitDesigner unitDesigner, DesignViewModelBuilder builder) : base(unitDesigner)
        {
            // The builder is stored directly rather than through Builder, so no cache clearing
            // runs. It must be set before IsRoot is read below, because IsRoot compares against
            // Builder.
            _builder = builder ?? throw new ArgumentNullException(nameof(builder));

            // Add attributes
            builder.GetOrCreateAttribute<UIWindowLayoutAttribute>();
            // GetOrCreateAttribute ensures each attribute exists on the builder. The font, colour
            // and background attributes are only added for models other than the root.
            if (!IsRoot)
            {
                builder.GetOrCreateAttribute<UIFontAttribute>();
                builder.GetOrCreateAttribute<UIColorAttribute>();
                builder.GetOrCreateAttribute<UIBackgroundColorAttribute>();
                builder.GetOrCreateAttribute<UIBackgroundImageAttribute>();
            }
            builder.GetOrCreateAttribute<UIAccessAttribute>();
        }

        #region IGridRowObjectStyleProvider

        IGridRowStyle IGridRowObjectStyleProvider.GetRowStyle()
        {
            // Every view model row in the grid is shown in bold.
            return new GridRowStyle() { Font = UIFont.Bold };
        }

        #endregion
    }
}
