using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.API.DTO;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.Gps.ViewModels
{
    /// <summary>
    /// ViewModel historii GPS.
    /// </summary>
    [UIController]
    public class GpsHistoryAllVM : TalteZaVM
    {
        GpsHistoryListVM _gpsList;
        GpsHistoryMapVM _gpsMap;
        Func<GpsHistoryListVM> _listProvider;
        Func<GpsHistoryMapVM> _mapProvider;

        #region Obiekt formatki

        /// <summary>
        /// Grupa zakładek.
        /// </summary>
        [UIGroup(ActiveGroupProperty = nameof(GroupTabsActiveTab))]
        public string GroupTabs => "Tabs";

        /// <summary>
        /// Określa aktywną zakładkę.
        /// </summary>
        [UIBrowsable(false)]
        public string GroupTabsActiveTab { get; set; }

        /// <summary>
        /// Grupa mapy.
        /// </summary>
        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(0, RowSizeMode = SizeMode.Relative)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Tasks))]
        public string GroupMap => "Mapa";

        /// <summary>
        /// Grupa listy. 
        /// </summary>
        [UIGroup(nameof(GroupTabs), true)]
        [UILayout(1)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Tasks))]
        public string GroupList => "Lista";

        /// <summary>
        /// ViewModel listy elementów historii GPS.
        /// </summary>
        [UIGroup(nameof(GroupList))]
        [UILayout()]
        public GpsHistoryListVM GpsList => GetOrCreateChild(ref _gpsList, _listProvider);

        /// <summary>
        /// ViewModel mapy elementów historii GPS.
        /// </summary>
        [UIGroup(nameof(GroupMap))]
        [UILayout()]
        public GpsHistoryMapVM GpsMap => GetOrCreateChild(ref _gpsMap, _mapProvider);
        #endregion

        #region Konstruktor

        /// <summary>
        /// Tworzy instancję ViewModela historii GPS na podstawie <paramref name="objectTid"/> i <paramref name="relativeObjectTid"/>.
        /// </summary>
        /// <param name="objectTid">Id i typ obiektu, z którym jest powiązana dana historia.</param>
        /// <param name="relativeObjectTid">Id i typ obiektu, z którym jest związana dana historia.</param>
        public GpsHistoryAllVM(TIDDTO objectTid, TIDDTO relativeObjectTid = default)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(objectTid, nameof(objectTid));
            _listProvider = () => new GpsHistoryListVM(objectTid, relativeObjectTid);
            _mapProvider = () => new GpsHistoryMapVM(objectTid, relativeObjectTid);
        }

        /// <summary>
        /// Tworzy instancję ViewModela historii GPS na podstawie dostawców list i ViewModela.
        /// </summary>
        /// <param name="mapProvider">Dostawca ViewModela mapy historii GPS.</param>
        /// <param name="listProvider">Dostawca ViewModela listy historii GPS.</param>
        /// <exception cref="ArgumentNullException">Jeden z argumentów jest null.</exception>
        public GpsHistoryAllVM(Func<GpsHistoryMapVM> mapProvider, Func<GpsHistoryListVM> listProvider)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(mapProvider, nameof(mapProvider));
            ELMEVEX.Utils.Guard.ArgumentNotNull(listProvider, nameof(listProvider));
            _listProvider = listProvider;
            _mapProvider = mapProvider;
        }
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            return "Historia GPS";
        }
    }
}
