namespace TalteZa.Modules.Gps.ViewModels
{
    /// <summary>
    /// Kontroler listy historii GPS.
    /// </summary>
    public class GpsHistoryListController : TalteZa.UI.Controllers.ListController
    {
    }
}
