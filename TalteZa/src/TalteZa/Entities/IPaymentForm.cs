/*
 * Payment form dictionary entry with a flag and boolean traits, such as being cash-like or
 * card-like, and which register it uses.
 */
namespace TalteZa.Entities
{
    public interface IPaymentForm: IDictionaryItem
    {
        int Flag { get; }

        bool IsLikeCash { get; }
        bool IsLikeWithdraw { get; }
        bool IsLikePaymentCard { get; }
        bool IsPaymentDateAsDocumentDate { get; }
        bool IsBankRegister { get; }
        bool IsCashRegister { get; }
        bool IsOtherRegister { get; }
    }
}
