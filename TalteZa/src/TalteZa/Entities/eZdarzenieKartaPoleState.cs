/*
 * Three field states with values 0 to 2.
 */
namespace TalteZa.Entities
{
    public enum eZdarzenieKartaPoleState
    {
        ZKPS_VISBLE = 0,
        ZKPS_OBLIGATORY = 1,
        ZKPS_HIDE = 2,
    }
}
