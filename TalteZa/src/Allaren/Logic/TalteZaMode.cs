/*
 * Selects one of four operating modes; Full is 0 and therefore the default value.
 */
namespace Allaren.Logic
{

    public enum TalteZaMode
    {
        Full,
        Trader,
        Warehouseman,
        Collector

    }
}
