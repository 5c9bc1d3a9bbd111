using TalteZa.Models.Gps;
using TalteZa.UI.Models;

namespace TalteZa.Modules.Gps.ViewModels
{
    /// <summary>
    /// ViewModel pojedynczego elementu historii GPS.
    /// </summary>
    public class GpsHistoryMapItemVM : MapPoint
    {
        /// <summary>
        /// Model pojedynczego elementu historii GPS.
        /// </summary>
        public GpsHistoryItemModel Model { get; }

        /// <summary>
        /// Id GPS history.
        /// </summary>
        public int Id => Model.Id;
        /// <summary>
        /// Tworzy instancję ViewModela pojedynczego elementu historii GPS.
        /// </summary>
        /// <param name="model">Model historii GPS.</param>
        public GpsHistoryMapItemVM(GpsHistoryItemModel model)
        {
            this.Model = model;
        }
    }
}
