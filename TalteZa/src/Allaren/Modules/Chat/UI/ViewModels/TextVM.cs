/*
 * Shows one Text value through two fields: a selectable text field and a read-only multiline field
 * of up to 200 lines. AllowSelect picks which of the two is readable, so only one is shown at a
 * time.
 */
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.Clients.Core.Data.Models;
using Allaren.Modules.Core.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.Documents.Data.Entities;
using Vendo.Reports;
using Allaren.UI;
using Allaren.UI.ViewModels;


#nullable enable

namespace Allaren.Modules.Chat.UI.ViewModels
{
	public class TextVM : VendoBaseVMWithSettings
	{
        #region Properties

        public string? Text { get; set; }
        public bool AllowSelect { get; set; }

        #region Selectable

        [UIText]
        [UILayout(304)]
        [UILabel(false)]
        public string? Selectable => Text;

        /// <summary>
        /// Readable only when AllowSelect is false, the opposite of NotSelectableCanRead.
        /// </summary>
        public bool SelectableCanRead => !AllowSelect;

        #endregion


        #region Not Selectable

        [UILayout(310)]
        [UIString(UIStringType.MultiLineText, MaximumLineCount = 200)]
        [UILabel(false)]
        public string? NotSelectable => Text;

        /// <summary>
        /// Always false, so the multiline field can never be edited.
        /// </summary>
        public bool NotSelectableCanWrite => false;
        public bool NotSelectableCanRead => AllowSelect;

        #endregion

        #endregion

    }
}
