/*
 * Dialog view model for one Work entity, handled by WorkController. Every editable property
 * forwards straight to the model, so edits change the entity at once. The CanRead and CanWrite
 * companion properties are computed from the model's StartStop, Current and Bonus flags.
 */
using System;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.UI.Controllers;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using Allaren.UI.Windows;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIWindow(UIWindowType.Dialog)]
    [UIController(typeof(WorkController))]
    [UIWindowLayout(Width = 600, Height = 400)]
    public class WorkVM : LogicEntityVM<Work>
    {
        /// <summary>
        /// Tied to the same online check that enables the controller's OK and Apply commands.
        /// </summary>
        public bool CanWrite => VendoAppContext.IsOnline;

        [UILayout(0, 0)]
        [DisplayName("Rozpoczęcie")]
        public DateTime? Start { get => Model.Start; set => Model.Start = value; }
        [UILayout(0, 1)]
        [DisplayName("Zakończenie")]
        public DateTime? Finish { get => Model.Finish; set => Model.Finish = value; }
        /// <summary>
        /// Finish depends on StartStop for reading, while TotalHours below depends on StartStop for
        /// writing.
        /// </summary>
        public bool FinishCanRead => Model.StartStop;
        public bool FinishCanWrite => !Model.Current;

        [VendoUIDictionary(VendoDictionaryType.Employee)]
        [DisplayName("Pracownik")]
        [UILayout(1, 0)]
        public int EmployeeId { get => Model.EmployeeID; set => Model.EmployeeID = value; }
        [UILayout(1, 1)]
        [UINumeric(DecimalPlaces = 2)]
        [DisplayName("RBH")]
        public double? TotalHours { get => Model.GetRealTotalHours(); set => Model.TotalHours = value; }
        public bool TotalHoursCanRead => !Model.Bonus;
        public bool TotalHoursCanWrite => !Model.StartStop;

        [UILayout(2, 0, ColumnSpan = 2)]
        [DisplayName("Temat")]
        public string Subject { get => Model.Subject; set => Model.Subject = value; }

        [UILayout(3, 0, ColumnSpan = 2)]
        [UIString(UIStringType.Multiline)]
        [DisplayName("Opis")]
        public string Description { get => Model.Description; set => Model.Description = value; }

        #region Initialization

        /// <summary>
        /// Obsolete with error set to true turns any direct call into a compile error, so instances
        /// come from VendoAsyncClassFactory.
        /// </summary>
        [Obsolete("Initalize using VendoAsyncClassFactory", true)]
        public WorkVM()
        { }

        #endregion
        public override string ToString()
        {
            // The caption is passed through the translation helper rather than returned as a
            // literal.
            return NetTranslationsHelper._TX("Praca");
        }
    }
}
