/*
 * Attribute for properties that carries a data-source property name, value and display member
 * names, an optional display-provider type, a view type and a select mode. It also has obsolete
 * tree settings and obsolete AllowNull and Tokens flags; the flags map onto SelectMode and
 * ViewType. GetDataSource returns null here.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenraNix.UI.Components;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDictionaryAttribute : UIDataTypeAttribute
    {
        #region Fields

        /// <summary>
        /// Null means SelectMode was never set; it then reads One, and HasSelectMode tells this
        /// case apart from an explicit One.
        /// </summary>
        private UISelectMode? _selectMode;

        #endregion
        #region Properties

        [RelatedProperty(Suffix = "DataSource", IsOneWay = true)]
        public string DataSourceProperty { get; }

        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public Type DisplayProviderType { get; set; }

        public UIDictionaryViewType ViewType { get; set; }
        public UISelectMode SelectMode { get => _selectMode ?? UISelectMode.One; set => _selectMode = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasSelectMode => _selectMode != null;

        #endregion
        #region Constructors

        public UIDictionaryAttribute() { }
        public UIDictionaryAttribute(string dataSourceProperty)
        {
            this.DataSourceProperty = dataSourceProperty;
        }
        public UIDictionaryAttribute(string dataSourceProperty, string valueMember, string displayMember)
        {
            this.DataSourceProperty = dataSourceProperty;
            this.ValueMember = valueMember;
            this.DisplayMember = displayMember;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Creates a new provider on each call through the type's parameterless constructor; a type
        /// that is not an IDisplayProvider fails the cast.
        /// </summary>
        public virtual IDisplayProvider GetDisplayProvider()
        {
            return DisplayProviderType != null ? (IDisplayProvider)Activator.CreateInstance(DisplayProviderType) : null;
        }
        public virtual object GetDataSource()
        {
            return null;
        }

        /// <summary>
        /// True when both ParentMember and ValueMember are set, or when ChildNodesMember is set.
        /// </summary>
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTreeMode => (!string.IsNullOrEmpty(ParentMember) && !string.IsNullOrEmpty(ValueMember)) || !string.IsNullOrEmpty(ChildNodesMember);
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ParentMember { get; set; }
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChildNodesMember { get; set; }

        /// <summary>
        /// Reads true for any mode other than One. Setting true selects AllowNull and setting false
        /// selects One, and a value equal to the current one leaves the mode as it is.
        /// </summary>
        [Obsolete("Please use SelectMode instead.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AllowNull { get => SelectMode != UISelectMode.One; set { if (AllowNull != value) SelectMode = value ? UISelectMode.AllowNull : UISelectMode.One; } }
        /// <summary>
        /// Setting false only changes Tokens, turning it into Strict; other view types are kept.
        /// </summary>
        [Obsolete("Please use ViewType instead.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Tokens { get => ViewType == UIDictionaryViewType.Tokens; set => ViewType = value ? UIDictionaryViewType.Tokens : ViewType == UIDictionaryViewType.Tokens ? UIDictionaryViewType.Strict : ViewType; }

        #endregion
    }
}
