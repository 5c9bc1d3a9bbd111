/*
 * Backs the statistics page. The connection values are read from one ConnectionInfo snapshot that
 * stays null until Refresh has run, so before that every connection field shows null. Refresh
 * takes a new snapshot inside a progress window and then announces the change. The request list is
 * read from the shared request store each time the property is read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Modules.Help.Data.Models;
using Allaren.Modules.Help.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.Device.Helpers;

namespace Allaren.Modules.Help.UI.ViewModels
{
    /// <summary>
    /// "Statystyki": the state of the connection (network, the API's echo time) and the most recent API requests
    /// (<see cref="ApiStatisticsManager"/>); the connection is measured on Refresh, off the UI thread.
    /// </summary>
    public class StatisticsVM : VendoBaseVM
    {
        /// <summary>
        /// This is the latest snapshot; each property below null-propagates through it and its
        /// nested parts.
        /// </summary>
        private ConnectionInfo _info;

        [UILayout(0)]
        [DisplayName("Typ połączenia")]
        public string ConnectionType => _info?.NetworkConnectionInfo?.ConnectionType.ToString();

        [UILayout(1)]
        [DisplayName("Siła sygnału")]
        public int? SignalStrength => _info?.NetworkConnectionInfo?.SignalStrength;

        [UILayout(2)]
        [DisplayName("Szybkie połączenie")]
        public bool? IsConnectionFast => _info?.NetworkConnectionInfo?.IsConnectionFast;

        [UILayout(3)]
        [DisplayName("Adres API")]
        public string ApiAddress => _info?.ApiConnectionInfo?.EchoReply?.Address;

        [UILayout(4)]
        [DisplayName("Czas odpowiedzi API [ms]")]
        public long? ApiRoundtripTime => _info?.ApiConnectionInfo?.EchoReply?.RoundtripTime;

        /// <summary>
        /// Each read returns a new copy taken under the store's lock, so the page never holds the
        /// live list.
        /// </summary>
        [UILayout(5)]
        [DisplayName("Ostatnie zapytania")]
        public IList<ApiRequestModel> Requests => ApiStatisticsManager.MostRecentRequests;

        [UICommand]
        [DisplayName("Odśwież")]
        public void Refresh()
        {
            // The first delegate takes the snapshot and the second runs after it. That second one
            // passes null, which by the property-changed convention stands for every property, so
            // all fields are read again, including a fresh copy of Requests.
            AllarenUIManager.ShowProgressWindow(this, "Pobieranie statystyk", () => _info = NetworkStatisticsHelper.GetCurrentStatistics(), () => CallPropertyChanged(null));
        }

        public override string ToString() => "Statystyki";
    }
}
