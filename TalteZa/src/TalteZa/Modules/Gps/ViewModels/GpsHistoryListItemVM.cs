using System;
using ELMEVEX.UI.Attributes;
using Allaren.Entities;
using TalteZa.Entities;
using TalteZa.Models.Gps;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Gps.ViewModels
{
    /// <summary>
    /// ViewModel pojedynczego elementu historii GPS.
    /// </summary>
    public class GpsHistoryListItemVM : ListItemVM, IEntityContainer<GpsHistory>
    {
        /// <summary>
        /// Model kolumny od ostatniej aktualizacji listy.
        /// </summary>
        public GpsHistoryItemModel Model { get; }
        
        GpsHistory IEntityContainer<GpsHistory>.Model => throw new NotSupportedException();
        
        /// <inheritdoc />
        public override int Id => Model.Id;

        /// <inheritdoc />
        public override string DisplayName => Model.Id.ToString();

        /// <summary>
        /// Data.
        /// </summary>
        [UIListColumn(0, Format = "yyyy-MM-dd HH:mm")]
        [UILayout(0, 0)]
        public DateTime? DateTime => Model.DateTime;

        /// <summary>
        /// Współrzędne.
        /// </summary>
        [UIListColumn(1)]
        [UILayout(0, 1)]
        public string Coordinates => $"{Model.Latitude}, {Model.Longitude}";

        /// <summary>
        /// Odległość w kilometrach pomiędzy aktualnym punktem i
        /// poprzedzającym.
        /// </summary>
        [UIListColumn(2)]
        [UILayout(1, 0)]
        public string Distance =>(Model.Distance != null )? "Odległość: "+ Math.Round(Model.Distance.Value, 2).ToString("0.00") + " [km]": string.Empty;

        /// <summary>
        /// Informacja, czy punkt odwiedzony.
        /// </summary>
        [UIListColumn(3)]
        [UILayout(1, 1)]
        public string Visited => Model.Visited != null && Model.Visited.Value ? "Odwiedzono" : string.Empty;
        /// <summary>
        /// Tworzy instancję ViewModela pojedynczego elementu historii GPS.
        /// </summary>
        /// <param name="model">Model historii GPS.</param>
        public GpsHistoryListItemVM(GpsHistoryItemModel model)
        {
            this.Model = model;
        }
    }
}
