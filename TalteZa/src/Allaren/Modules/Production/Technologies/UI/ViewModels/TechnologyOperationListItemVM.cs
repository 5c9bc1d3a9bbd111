/*
 * Presents one row of a technology's operation list. Each column property reads straight from the
 * list item DTO and turns nullable values into display text or icons. Minute counts are formatted
 * by a shared helper, and boolean registration flags become icon columns.
 */
using System;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Produkcja;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationListItemVM : ListItemVM<TechnologyOperationListItem>
    {
        public TechnologyOperationListItemVM(TechnologyOperationListItem model)
        {
            Model = model;
        }

        /// <summary>
        /// A missing Id is reported as 0.
        /// </summary>
        public override int Id => Model.Id ?? 0;

        [DisplayName("Nazwa")]
        public override string DisplayName => Model.Nazwa;

        [UIListColumn(0, Size = 40)]
        [UINumeric]
        public int? Lp => Model.Lp;

        [UIListColumn(1, Size = 100, AutoSize = true)]
        [DisplayName("Nazwa")]
        public string Name => Model.Nazwa;

        public object NameIcon
        {
            get
            {
                // A null operation type counts as Normal, so only cooperation operations get the
                // arrows icon and every other row gets none.
                if ((Model.TypOperacji ?? KKWNodType.Normal) != KKWNodType.Kooperacja) return null;
                return AwesomeIcons.ArrowsAltH;
            }
        }

        /// <summary>
        /// Builds a typed entity reference from the row Id so the name can link to the full
        /// operation.
        /// </summary>
        public object OperationIdLink => EntityTypeAndId.Create<TechnologyOperation>(Model.Id);

        [UIListColumn(2)]
        [UINumeric]
        [DisplayName("Ilość / T")]
        public decimal? Wspc => Model.QuantityCo;

        [UIListColumn(3, Alignment = UIAlignment.Center, Size = 80)]
        [DisplayName("Tpz")]
        public string Tpz => Model.Tpz != null ? FormatMinutes(Convert.ToDouble(Model.Tpz)) : "";

        [UIListColumn(4, Size = 50)]
        [UINumeric]
        [DisplayName("Ilość osób")]
        public int? NumberOfWorkers => Model.IloscOsob;

        [UIListColumn(5, Alignment = UIAlignment.Center, Size = 80)]
        [DisplayName("Czas produkcji (T)")]
        public string ProductionTime => Model.CzasProdukcji != null ? FormatMinutes(Convert.ToDouble(Model.CzasProdukcji)) : "";

        /// <summary>
        /// Formats whole hours and leftover minutes and drops seconds. For 135.5 minutes the span
        /// is 2h15m30s: TotalHours 2.258 truncates to 2, Minutes is 15, and the result is "02h 15".
        /// For -90 the sign is added first and the absolute parts give "-01h 30". Hours of 100 or
        /// more print all their digits, as in "100h 00".
        /// </summary>
        private static string FormatMinutes(double minutes)
        {
            var ts = TimeSpan.FromMinutes(minutes);
            return $"{(ts < TimeSpan.Zero ? "-" : "")}{(int)Math.Abs(ts.TotalHours):00}h {Math.Abs(ts.Minutes):00}";
        }

        [UIListColumn(78, Order = 9, Alignment = UIAlignment.Left, ColumnType = UIListColumnType.Icon, AutoSize = true)]
        [DisplayName("P")]
        public object RegWorkers => (Model.RejestracjaPracownikow ?? false) ?
                                        AwesomeIcons.User : null;

        [UIListColumn(82, Order = 10, Alignment = UIAlignment.Left, ColumnType = UIListColumnType.Icon, AutoSize = true)]
        [DisplayName("S")]
        public object RegStartStop => (Model.RejestracjaStartStop ?? false) ?
                                        AwesomeIcons.TimesCircle : null;

        [UIListColumn(86, Order = 11, Alignment = UIAlignment.Left, ColumnType = UIListColumnType.Icon, AutoSize = true)]
        [DisplayName("R")]
        public object RegWH => (Model.RejestracjaRBH ?? false) ?
                                        AwesomeIcons.TimesHexagon : null;

        [UIListColumn(90, Order = 12, Alignment = UIAlignment.Left, ColumnType = UIListColumnType.Icon, AutoSize = true)]
        [DisplayName("T")]
        public object RegTPZ => (Model.RejestracjaTPZ ?? false) ?
                                        AwesomeIcons.TimesSquare : null;
    }
}
