/*
 * Kinds of discount, explicitly numbered from 0 (Percent) to 2.
 */
namespace TalteZa.Entities
{
    public enum EDiscountType
    {
        Percent = 0,
        Price = 1,
        Recudtion = 2,
    }
}
