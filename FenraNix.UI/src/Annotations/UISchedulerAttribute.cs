/*
 * Configures a scheduler view. It names the properties that supply interval, resources and
 * grouping, the members read from each appointment item and each resource, and three commands.
 */
using FenraNix.UI.Components;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    public class UISchedulerAttribute : UIDataTypeAttribute
    {
        #region Properties

        public string IntervalProperty { get; set; }
        public string ResourcesProperty { get; set; }
        public string GroupingProperty { get; set; }
        
        public string ItemIdMember { get; set; }
        public string ItemResourceIdMember { get; set; }
        public string ItemStartMember { get; set; }
        public string ItemEndMember { get; set; }
        public string ItemSubjectMember { get; set; }
        public string ItemDescriptionMember { get; set; }
        public string ItemColorMember { get; set; }
        public string ItemPercentCompleteMember { get; set; }

        public string ResourceIdMember { get; set; }
        public string ResourceCaptionMember { get; set; }

        /// <summary>
        /// The CommandArgument annotations declare what each command receives: EnterCommand gets
        /// the item, UpdateCommand the item and a DataChanges, and CreateCommand a DataChanges.
        /// </summary>
        [CommandArgument("item", CommandArgumentTypeSource.CollectionItem)]
        public string EnterCommand { get; set; }
        [CommandArgument("item", CommandArgumentTypeSource.CollectionItem)]
        [CommandArgument("changes", typeof(DataChanges))]
        public string UpdateCommand { get; set; }
        [CommandArgument("changes", typeof(DataChanges))]
        public string CreateCommand { get; set; }

        #endregion
        #region Constructors

        public UISchedulerAttribute() { }
        public UISchedulerAttribute(string itemStartMember, string itemEndMember)
        {
            ItemStartMember = itemStartMember;
            ItemEndMember = itemEndMember;
        }
        /// <summary>
        /// The parameter order differs from the assignment order: start and end come first, then
        /// the item's resource id, the resources property and the resource id member.
        /// </summary>
        public UISchedulerAttribute(string itemStartMember, string itemEndMember, string itemResourceIdMember, string resourcesProperty, string resourceIdMember)
        {
            ResourcesProperty = resourcesProperty;
            ItemResourceIdMember = itemResourceIdMember;
            ItemStartMember = itemStartMember;
            ItemEndMember = itemEndMember;
            ResourceIdMember = resourceIdMember;
        }

        #endregion
    }
}
