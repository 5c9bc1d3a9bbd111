/*
 * Lays out worked and planned durations side by side on one row, with worked at column 0, a
 * literal "/" at column 1 and planned at column 2, so it reads as worked / planned.
 */
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CRM.Events.UI.ViewModels;

public class DurationsVM : AllarenBaseVM
{
    #region Properties
    [UILabel(false)]
    [UILayout(0, 0, ColumnSizeMode = FenraNix.UI.Annotations.SizeMode.Auto)]
    [System.ComponentModel.DisplayName("Rbh przepracowane")]
    public DurationVM WorkedDuration { get; set; }

    [UILayout(0, 2, ColumnSizeMode = FenraNix.UI.Annotations.SizeMode.Auto)]
    [UILabel(false)]
    [System.ComponentModel.DisplayName("Rbh planowane")]
    public DurationVM PlannedDuration { get; set; }

    /// <summary>
    /// Column 1 is sized to its content so the separator stays narrow between the two auto-sized
    /// duration columns.
    /// </summary>
    [UILayout(0, 1, ColumnSizeMode = FenraNix.UI.Annotations.SizeMode.Content)]
    [UILabel(false)]
    [UIText]
    public string Splitter { get; set; } = "/";
    #endregion
}
