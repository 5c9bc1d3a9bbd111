/*
 * Marks a property for chart display and carries the chart's view type, a rotation flag and the
 * names of the members that supply series, argument and value. Each constructor only copies its
 * arguments into the settable properties. Members it leaves out stay null, and ViewType keeps the
 * enum's default value.
 */
using System;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIChartAttribute : UIDataTypeAttribute
    {
        #region Properties

        public UIChartViewType ViewType { get; set; }
        public bool Rotated { get; set; }

        /// <summary>
        /// These are plain member names, and nothing here checks that such members exist on the
        /// bound data.
        /// </summary>
        public string SeriesMember { get; set; }
        public string ArgumentMember { get; set; }
        public string ValueMember { get; set; }

        #endregion
        #region Constructors

        public UIChartAttribute() { }
        public UIChartAttribute(UIChartViewType viewType)
        {
            this.ViewType = viewType;
        }
        public UIChartAttribute(UIChartViewType viewType, string argumentMember, string valueMember)
        {
            this.ViewType = viewType;
            this.ArgumentMember = argumentMember;
            this.ValueMember = valueMember;
        }
        public UIChartAttribute(UIChartViewType viewType, string seriesMember, string argumentMember, string valueMember)
        {
            this.ViewType = viewType;
            this.SeriesMember = seriesMember;
            this.ArgumentMember = argumentMember;
            this.ValueMember = valueMember;
        }

        #endregion
    }
}
