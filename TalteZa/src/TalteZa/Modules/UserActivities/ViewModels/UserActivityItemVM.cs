/*
 * Defines the rows of the activity list: UserActivityItem holds a record type, id, label and a
 * current-work flag, and UserActivityItemVM exposes them to the list, with the label as its only
 * visible column. The flag decides the label color.
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.UserActivities.ViewModels
{
    public class UserActivityItem
    {
        [UIBrowsable(false)]
        public TypDanychRekordu Type { get; set; }

        [UIBrowsable(false)]
        public int Id { get; }

        [UIBrowsable(false)]
        public bool IsCurrentWork { get; set; }

        [UILayout(0, 0)]
        public string DisplayName { get; }
        
        /// <summary>
        /// Unpacks a manager tuple (type, id, label), so history entries and the current-work row
        /// share one shape.
        /// </summary>
        public UserActivityItem(System.Tuple<TypDanychRekordu, int, string> activity, bool isCurrentWork = false) : this(activity.Item1, activity.Item2, activity.Item3, isCurrentWork)
        { }

        public UserActivityItem(TypDanychRekordu type, int id, string display, bool isCurrentWork = false)
        {
            Type = type;
            Id = id;
            DisplayName = display;
            IsCurrentWork = isCurrentWork;
        }        
    }

    public class UserActivityItemVM : ListItemVM
    {
        [UIBrowsable(false)]
        public UserActivityItem Model { get; set; }

        [UIBrowsable(false)]
        public override int Id => Model.Id;

        [UIBrowsable(false)]
        public TypDanychRekordu Type => Model.Type;

        /// <summary>
        /// Blue marks the current-work row; history rows use the secondary text color.
        /// </summary>
        public StyleColor SecondaryColor => Model.IsCurrentWork ? AppColors.Blue : UIStyleManager.SecondaryTextColor;

        [UIListColumn, UILayout(0, 0), UIStyle(ColorProperty = nameof(SecondaryColor))]
        public override string DisplayName => Model.DisplayName;

        public UserActivityItemVM(UserActivityItem model)
        {
            Model = model;
        }        
    }
}
