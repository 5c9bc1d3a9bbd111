/*
 * Wraps an order-stage list item model as one row of a list view, exposing the columns marked for
 * display. Each column is read from the model on demand, and every one takes its font from the
 * selection flag set at construction. The ordinal column is indented by the stage's depth so
 * nested stages read as a tree. Loading the full Event is passed through to the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Zalledor.Common;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design;
using FenraNix.UI.Platform;
using Vendo.Core;
using Vendo.Core.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Data.Entities.Security;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Projects.Core;
using Allaren.Modules.CRM.Projects.View.UserControls;
using Allaren.Modules.CRM.Services;
using Allaren.Modules.CRM.Projects.View.Dialogs;
using Allaren.Modules.CRM.Shared.Interfaces;
using Allaren.Modules.CRM.Shared.Communication;
using Allaren.Modules.CRM.Shared.Interaction;
using Allaren.Modules.CRM.Shared.Data.Entities;
using Allaren.Modules.CRM.Shared.Data;
using Vendo.Shared.Interfaces;
using Vendo.Shared.UI.ListViews;
using Allaren.UI.ViewModels;
using Allaren.Modules.CRM.PhoneNumbers.DataExchange;
using Vendo.API.DTO;
using Newtonsoft.Json;

namespace Allaren.Modules.CRM.Projects
{
    public class OrderStageListItemVM : ListItemVM<OrderStageListItemModel>, IEntityContainer<Event>
    {
        /// <summary>
        /// The ordinal column is padded to PaddingNumber × (Depth + 1) characters.
        /// </summary>
        public const int PaddingNumber = 4;
        public const char PaddingChar = ' ';

        /// <summary>
        /// Set only by the constructor, so the row's font stays fixed for its lifetime.
        /// </summary>
        private bool _selected;


        /// <summary>
        /// A model with no id reports 0.
        /// </summary>
        public override int Id => Model.Id.GetValueOrDefault();    

        [DisplayName("Nazwa")]
        public override string DisplayName
        {
            get
            { 
                return Model.Name;
            }
        }

        public bool Unactive { get; }

        /// <summary>
        /// Each column's UIStyle reads this, so a selected row is bold across all columns.
        /// </summary>
        public UIFont Font => _selected ? UIFont.Bold : UIFont.Default;

        [UIStyle(FontProperty = nameof(Font))]
        [UIListColumn(125, Size = 70)]
        [UILayout(124)]
        [DisplayName("LP")]
        public string OrdinalNumber
        {
            get
            {
                // Rows with no ordinal number show an empty cell and get no indent.
                if (Model.OrdinalNumber.HasValue == false)
                    return null;
                string ordinalNumber = null;                
                // With prefix "2" and number 3 this yields "2.3"; without a prefix it is just "3".
                if (String.IsNullOrEmpty(Model.OrdinalNumberPrefix))
                    ordinalNumber = Model.OrdinalNumber.ToString();
                else
                    ordinalNumber = Model.OrdinalNumberPrefix + "." + Model.OrdinalNumber.ToString();
                
                // At Depth 1, "2.3" is padded to width 8, giving five spaces then "2.3"; a string
                // already longer than the width is left as it is.
                return ordinalNumber.PadLeft(PaddingNumber * Model.Depth + PaddingNumber, PaddingChar);             
            }
        }

        [UIStyle(FontProperty = nameof(Font))]
        [UIListColumn(144, Size = 90)]
        [UILayout(143)]
        [DisplayName("Numer")]
        public string Name => DisplayName;

        [UIStyle(FontProperty = nameof(Font))]
        [UIListColumn(150, Size = 200)]
        [UILayout(149)]
        [DisplayName("Temat")]
        public string Subject => Model.Subject;

        [UIStyle(FontProperty = nameof(Font))]
        [UIListColumn(156, Size = 50)]
        [DisplayName("Czas trwania")]
        public TimeSpan? Duration => Model.EndDate - Model.StartDate ?? new TimeSpan();

        [UIStyle(FontProperty = nameof(Font))]
        [UIListColumn(161, Size = 75)]
        [DisplayName("Data rozpoczęcia")]
        public DateTime? StartDate => Model.StartDate;

        [UIStyle(FontProperty = nameof(Font))]
        [UIListColumn(166, Size = 75)]
        [DisplayName("Data zakończenia")]
        public DateTime? EndDate => Model.EndDate;

        [UIStyle(FontProperty = nameof(Font))]
        [UIListColumn(171, Size = 100)]
        [DisplayName("Poprzedniki")]
        public string Descendants => Model.Descendants?.Trim('{')?.Trim('}');

        public OrderStageListItemVM(OrderStageListItemModel  model, bool selected = false)
        {
            this.Model = model;
            this._selected = selected;
        }


        /// <summary>
        /// Fulfils IEntityContainer&lt;Event&gt; by handing the load to the wrapped model.
        /// </summary>
        public Task<Event> GetModel()
        {
            return Model.GetModel();
        }
    }
}
