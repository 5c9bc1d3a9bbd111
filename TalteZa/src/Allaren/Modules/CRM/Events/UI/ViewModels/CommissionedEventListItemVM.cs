/*
 * A list row for events that reuses EventListItemVM and changes only how it is shown. The mobile
 * start and end texts and both separators are hidden. Subject and Client are declared again only
 * to attach new column, layout, style and display-name attributes, and they return the base values
 * unchanged. The constructor passes the parent and model straight to the base class.
 */
using Allaren.Core;
using Allaren.Data;
using Allaren.Data.Controllers;
using Allaren.Data.Repositories.Parameters;
using Allaren.Data.Translation;
using Allaren.Data.AllarenAccess;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.Modules.Dictionaries.Data.Entities;
using Allaren.Modules.Health.Modules.Education.Data.Entities;
using Allaren.Modules.Marketing.Data.Entities;
using Allaren.Modules.Opportunities.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI;
using Allaren.UI.EntityUI;
using Allaren.Utils;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data.AllarenAccess.LogicOrLegacy;
using Allaren.Framework;
using Allaren.Modules.Logging.Data;

namespace Allaren.Modules.CRM.Events.UI.ViewModels;

public class CommissionedEventListItemVM : EventListItemVM
{
    #region Properties
    #region OVERRIDED

    /// <summary>
    /// These get-only auto-properties are never assigned in this class, so they yield null, and
    /// UIBrowsable(false) keeps them out of the UI.
    /// </summary>
    [UIBrowsable(false)]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public override string StartMobile { get; }

    [UIBrowsable(false)]
    [UISupportedOn(UIPlatformKind.Mobile)]
    public override string EndMobile { get; }

    [UIBrowsable(false)]
    public override string Separator1 { get; }

    [UIBrowsable(false)]
    public override string Separator2 { get; }

    /// <summary>
    /// The value is taken unchanged from base; only the list column, layout row 1 across three
    /// columns and the bold primary-colour style are added.
    /// </summary>
    [UIListColumn(27, Order = 6, AutoSize = true, Size = 200)]
    [UILayout(1, 0, ColumnSpan = 3, ColumnSizeMode = SizeMode.Auto)]
    [UIStyle(FontProperty = "BoldFont", ColorProperty = "PrimaryColor")]
    [System.ComponentModel.DisplayName("Temat")]
    public override string Subject => base.Subject;

    /// <summary>
    /// Client goes on layout row 2 with a fixed list width of 100, since AutoSize is false.
    /// </summary>
    [UIListColumn(33, Order = 4, AutoSize = false, Size = 100)]
    [UILayout(2, 0, ColumnSpan = 3, ColumnSizeMode = SizeMode.Auto)]
    [UIStyle(ColorProperty = "SecondaryColor")]
    [System.ComponentModel.DisplayName("Klient")]
    public override string Client => base.Client;

    #endregion
    #endregion

    #region Constructor
    public CommissionedEventListItemVM(EventsVM parent, EventListItemModel model) : base(parent, model)
    {
    }
    #endregion
}
