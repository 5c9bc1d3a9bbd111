using JetBrains.Annotations;

namespace Allaren.UI
{
    /// <summary>
    /// The group of the application's main menu that an <see cref="IAllarenAppPage"/> is shown in.
    /// </summary>
    [PublicAPI]
    public enum AllarenAppPageGroupId
    {
        None = 0,
        CRM,
        Documents,
        Warehouses,
        Production,
        Finance,
        Reports,
        Settings,
        Other,
    }
}
