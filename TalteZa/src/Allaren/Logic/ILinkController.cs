namespace Allaren.Logic
{
    /// <summary>
    /// A controller of app links (talteza://...): exported with [LinkController("/area/name")], each public method
    /// answers the address "/area/name/method" with the link's arguments.
    /// </summary>
    public interface ILinkController
    {
    }
}
