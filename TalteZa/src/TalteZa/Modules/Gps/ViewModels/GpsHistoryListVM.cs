using ELMEVEX.UI.Attributes;
using Allaren.API.DTO;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Models.Gps;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Gps.ViewModels
{
    /// <summary>
    /// ViewModel listy historii GPS.
    /// </summary>
    [UIController(typeof(GpsHistoryListController))]
    public class GpsHistoryListVM : ListVM
    {
        internal TIDDTO ObjectTid { get; set; }

        internal TIDDTO RelativeObjectTid { get; set; }
        /// <summary>
        /// Tworzy instancję ViewModela listy historii GPS na podstawie <paramref name="objectTid"/> i <paramref name="relativeObjectTid"/>.
        /// </summary>
        /// <param name="objectTid">ID i typ rekordu.</param>
        /// <param name="relativeObjectTid">ID i typ relacji rekordu.</param>
        public GpsHistoryListVM(TIDDTO objectTid, TIDDTO relativeObjectTid = default)
            : base(true)
        {
            Items = new ReportSource<GpsHistoryItemModel, GpsHistoryListItemVM>(
                _ => UnitOfWork.Instance.GpsHistoryRepository.GetGpsHistoryRelativeList(objectTid, relativeObjectTid).list,
                x => new GpsHistoryListItemVM(x), 100);
        }
    }
}
