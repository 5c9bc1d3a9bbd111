/*
 * Lays out two durations in one row with labels hidden. Worked duration is in column 0, a static
 * "/" label in column 1 and planned duration in column 2. The two duration columns share equal
 * width, and the splitter column uses absolute sizing.
 */
namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using Allaren.UI.ViewModels;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;


    public class DurationsVM : VendoBaseVM
    {
        [UILabel(Show = false)]
        [UILayout(0, 0, ColumnSizeMode = SizeMode.Equal)]
        public DurationVM WorkedDuration { get; set; }

        [UILayout(0, 1, ColumnSizeMode = SizeMode.Absolute)]
        [UILabel(Show = false)]
        [UIStatic(UIStaticType.LabelContent)]
        public string Splitter { get; set; } = "/";

        [UILabel(Show = false)]
        [UILayout(0, 2, ColumnSizeMode = SizeMode.Equal)]
        public DurationVM PlannedDuration { get; set; }

        public DurationsVM()
        {
            
        }
    }
}
