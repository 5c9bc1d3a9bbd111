/*
 * Maps tb_payment_form rows and packs seven yes/no options into the Flag int at bit indexes 0 to
 * 6. The instance properties pass Flag to static Get/Set pairs that take and return the int, so
 * callers can also test or change a raw flag value without an entity. PaymentFormTable builds SQL
 * tests with SqlExpression.IsBitOn at the same indexes, so a check made in memory and one made in
 * a query agree only while the two sets of bit numbers stay in step.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
    [Table("tb_payment_form", Schema = "main")]
    public class PaymentForm : IPaymentForm
    {
        #region Columns

        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("id")]
        public int Id { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        [Column("name")]
        public string Name { get; set; }
        #endregion

        #region Logic friendly wrappers

        /// <summary>
        /// Each setter stores the int returned by its static helper back into Flag; the helper
        /// itself does not touch the entity.
        /// </summary>
        public bool IsLikeCash
        {
            get { return GetIsLikeCash(Flag); }
            set { Flag = SetIsLikeCash(Flag, value); }
        }

        public bool IsLikeWithdraw
        {
            get { return GetIsLikeWithdraw(Flag); }
            set { Flag = SetIsLikeWithdraw(Flag, value); }
        }

        public bool IsLikePaymentCard
        {
            get { return GetIsLikePaymentCard(Flag); }
            set { Flag = SetIsLikePaymentCard(Flag, value); }
        }

        /// <summary>
        /// Bit index 3; the wrapper follows the same get and set pattern as the others.
        /// </summary>
        public bool IsPaymentDateAsDocumentDate
        {
            get { return GetIsPaymentDateAsDocumentDate(Flag); }
            set { Flag = SetIsPaymentDateAsDocumentDate(Flag, value); }
        }

        /// <summary>
        /// The bank, cash and other register options use three separate bits (4, 5 and 6), and
        /// nothing in this class stops more than one of them being set at once.
        /// </summary>
        public bool IsBankRegister
        {
            get { return GetIsBankRegister(Flag); }
            set { Flag = SetIsBankRegister(Flag, value); }
        }

        public bool IsCashRegister
        {
            get { return GetIsCashRegister(Flag); }
            set { Flag = SetIsCashRegister(Flag, value); }
        }

        public bool IsOtherRegister
        {
            get { return GetIsOtherRegister(Flag); }
            set { Flag = SetIsOtherRegister(Flag, value); }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Bit index 0; the static form lets callers test a Flag value read from elsewhere, such as
        /// a query result.
        /// </summary>
        public static bool GetIsLikeCash(int flag)
        {
            return flag.FlagGetBit(0);
        }

        /// <summary>
        /// Returns the new flag value rather than changing anything, so the caller must store the
        /// result.
        /// </summary>
        public static int SetIsLikeCash(int flag, bool value)
        {
            return flag.FlagSetBit(0, value);
        }

        public static bool GetIsLikeWithdraw(int flag)
        {
            return flag.FlagGetBit(1);
        }

        public static int SetIsLikeWithdraw(int flag, bool value)
        {
            return flag.FlagSetBit(1, value);
        }

        public static bool GetIsLikePaymentCard(int flag)
        {
            return flag.FlagGetBit(2);
        }

        public static int SetIsLikePaymentCard(int flag, bool value)
        {
            return flag.FlagSetBit(2, value);
        }

        public static bool GetIsPaymentDateAsDocumentDate(int flag)
        {
            return flag.FlagGetBit(3);
        }

        public static int SetIsPaymentDateAsDocumentDate(int flag, bool value)
        {
            return flag.FlagSetBit(3, value);
        }

        public static bool GetIsBankRegister(int flag)
        {
            return flag.FlagGetBit(4);
        }

        public static int SetIsBankRegister(int flag, bool value)
        {
            return flag.FlagSetBit(4, value);
        }

        public static bool GetIsCashRegister(int flag)
        {
            return flag.FlagGetBit(5);
        }

        public static int SetIsCashRegister(int flag, bool value)
        {
            return flag.FlagSetBit(5, value);
        }

        public static bool GetIsOtherRegister(int flag)
        {
            return flag.FlagGetBit(6);
        }

        public static int SetIsOtherRegister(int flag, bool value)
        {
            return flag.FlagSetBit(6, value);
        }
        #endregion
    }

    /// <summary>
    /// Column references and flag-bit SQL tests for tb_payment_form, used when building queries
    /// instead of loading entities.
    /// </summary>
    public class PaymentFormTable : VendoTable
    {
        public SqlColumn Id { get { return Column("id"); } }
        public SqlColumn Flag { get { return Column("flag"); } }
        public SqlColumn Name { get { return Column("name"); } }

        public PaymentFormTable() : base("tb_payment_form") { }

        /// <summary>
        /// Names "id" as the id column, matching the Key column on PaymentForm.
        /// </summary>
        public override string GetIdColumnName()
        {
            return "id";
        }

        /// <summary>
        /// Bit indexes 0 to 6 repeat those in the PaymentForm helpers; renumbering one side without
        /// the other makes SQL filters and entity properties disagree.
        /// </summary>
        public SqlExpression IsLikeCash { get { return SqlExpression.IsBitOn(Flag, 0); } }
        public SqlExpression IsLikeWithdraw { get { return SqlExpression.IsBitOn(Flag, 1); } }
        public SqlExpression IsLikePaymentCard { get { return SqlExpression.IsBitOn(Flag, 2); } }
        public SqlExpression IsPaymentDateAsDocumentDate { get { return SqlExpression.IsBitOn(Flag, 3); } }
        public SqlExpression IsBankRegister { get { return SqlExpression.IsBitOn(Flag, 4); } }
        public SqlExpression IsCashRegister { get { return SqlExpression.IsBitOn(Flag, 5); } }
        public SqlExpression IsOtherRegister { get { return SqlExpression.IsBitOn(Flag, 6); } }
    }
}
