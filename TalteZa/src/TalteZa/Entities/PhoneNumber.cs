/*
 * Maps tb_phone_number rows. Each number is attached to another record through a pair of columns:
 * a record data type code and that record's id. Seven options, covering the kind of line and
 * consent to messages, are packed into the Flag int at bit indexes 0 to 6. They are exposed as
 * nullable bool properties over static Get/Set helpers, and PhoneNumberTable offers the same bits
 * as SQL tests. A getter never returns null, and assigning null clears the bit just as false does.
 */
using ELMEVEX.Sql;
using TalteZa.Data;
using TalteZa.Entities.Core;
using Vendo.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;
using DataAPITypes = Allaren.API.DTO;

namespace TalteZa.Entities
{
    [Table("tb_phone_number", Schema = "main")]
    public class PhoneNumber : LogicEntity, ILogicEntity
    {
        #region DB fields
        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("id")]
        public int? Id { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        /// <summary>
        /// Together with ConnectedObjectID this identifies the owning record; EConnectedObjectType
        /// is the typed view of the same int.
        /// </summary>
        [Column("connected_object_data_type")]
        public int ConnectedObjectDataType { get; set; }

        [Column("connected_object_id")]
        public int ConnectedObjectID { get; set; }

        [Column("number")]
        public string Number { get; set; }

        /// <summary>
        /// Stored in its own column; nothing in this class derives it from Number, so whoever
        /// writes Number must also set this.
        /// </summary>
        [Column("normalized_number")]
        public string NormalizedNumber { get; set; }

        [Column("internal_number")]
        public string InternalNumber { get; set; }

        [Column("notes")]
        public string Notes { get; set; }
        #endregion DB fields

        #region Logic

        /// <summary>
        /// The getter wraps a plain bool, so it never yields null. In the setter, value ?? false in
        /// the first branch always equals value.Value, and a null goes to the else branch and
        /// clears the bit, so assigning null and then reading gives false.
        /// </summary>
        public bool? IsPhone
        {
            get { return GetIsPhone(Flag); }
            set
            {
                if (value.HasValue)
                    Flag = SetIsPhone(Flag, value ?? false);
                else
                    Flag = SetIsPhone(Flag, false);
            }
        }

        /// <summary>
        /// Same null handling as IsPhone, on bit index 1.
        /// </summary>
        public bool? IsFax
        {
            get { return GetIsFax(Flag); }
            set
            {
                if (value.HasValue)
                    Flag = SetIsFax(Flag, value ?? false);
                else
                    Flag = SetIsFax(Flag, false);
            }
        }

        /// <summary>
        /// Bit index 2, with the same null-clears-the-bit rule.
        /// </summary>
        public bool? IsCellPhone
        {
            get { return GetIsCellPhone(Flag); }
            set
            {
                if (value.HasValue)
                    Flag = SetIsCellPhone(Flag, value ?? false);
                else
                    Flag = SetIsCellPhone(Flag, false);
            }
        }

        /// <summary>
        /// Bit index 3, with the same null-clears-the-bit rule.
        /// </summary>
        public bool? IsSms
        {
            get { return GetIsSms(Flag); }
            set
            {
                if (value.HasValue)
                    Flag = SetIsSms(Flag, value ?? false);
                else
                    Flag = SetIsSms(Flag, false);
            }
        }

        /// <summary>
        /// The property is spelled IsUnofficial, but it calls GetIsUnoficial and SetIsUnoficial,
        /// and the table expression is also IsUnoficial; renaming one means finding all three.
        /// </summary>
        public bool? IsUnofficial
        {
            get { return GetIsUnoficial(Flag); }
            set
            {
                if (value.HasValue)
                    Flag = SetIsUnoficial(Flag, value ?? false);
                else
                    Flag = SetIsUnoficial(Flag, false);
            }
        }

        /// <summary>
        /// Consent flag on bit index 5; a null assignment records it as not allowed.
        /// </summary>
        public bool? AllowSendCommercialInformation
        {
            get { return GetAllowSendCommercialInformation(Flag); }
            set
            {
                if (value.HasValue)
                    Flag = SetAllowSendCommercialInformation(Flag, value ?? false);
                else
                    Flag = SetAllowSendCommercialInformation(Flag, false);
            }
        }

        /// <summary>
        /// Consent flag on bit index 6, handled like the others.
        /// </summary>
        public bool? AllowSendMessagesAndNewsletters
        {
            get { return GetAllowSendMessagesAndNewsletters(Flag); }
            set
            {
                if (value.HasValue)
                    Flag = SetAllowSendMessagesAndNewsletters(Flag, value ?? false);
                else
                    Flag = SetAllowSendMessagesAndNewsletters(Flag, false);
            }
        }

        /// <summary>
        /// The unqualified TypDanychRekordu here is resolved through the file's using directives,
        /// not through the DataAPITypes alias that GetDataType uses.
        /// </summary>
        public TypDanychRekordu EConnectedObjectType
        {
            get { return (TypDanychRekordu)ConnectedObjectDataType; }
            set { ConnectedObjectDataType = (int)value; }
        }
        #endregion Logic

        #region Functions

        /// <summary>
        /// Returns Brak as the record data type for every phone number, whatever record it is
        /// attached to.
        /// </summary>
        public override DataAPITypes.TypDanychRekordu GetDataType()
        {
            return DataAPITypes.TypDanychRekordu.Brak;
        }
        /// <summary>
        /// The static helpers take and return the raw flag int; the setters return a new value that
        /// the caller has to store.
        /// </summary>
        public static bool GetIsPhone(int flag)
        {
            return flag.FlagGetBit(0);
        }

        public static int SetIsPhone(int flag, bool value)
        {
            return flag.FlagSetBit(0, value);
        }

        public static bool GetIsFax(int flag)
        {
            return flag.FlagGetBit(1);
        }

        public static int SetIsFax(int flag, bool value)
        {
            return flag.FlagSetBit(1, value);
        }

        public static bool GetIsCellPhone(int flag)
        {
            return flag.FlagGetBit(2);
        }

        public static int SetIsCellPhone(int flag, bool value)
        {
            return flag.FlagSetBit(2, value);
        }

        public static bool GetIsSms(int flag)
        {
            return flag.FlagGetBit(3);
        }

        public static int SetIsSms(int flag, bool value)
        {
            return flag.FlagSetBit(3, value);
        }

        /// <summary>
        /// Spelled Unoficial here, unlike the IsUnofficial property that calls it.
        /// </summary>
        public static bool GetIsUnoficial(int flag)
        {
            return flag.FlagGetBit(4);
        }

        public static int SetIsUnoficial(int flag, bool value)
        {
            return flag.FlagSetBit(4, value);
        }

        public static bool GetAllowSendCommercialInformation(int flag)
        {
            return flag.FlagGetBit(5);
        }

        public static int SetAllowSendCommercialInformation(int flag, bool value)
        {
            return flag.FlagSetBit(5, value);
        }

        public static bool GetAllowSendMessagesAndNewsletters(int flag)
        {
            return flag.FlagGetBit(6);
        }

        public static int SetAllowSendMessagesAndNewsletters(int flag, bool value)
        {
            return flag.FlagSetBit(6, value);
        }

        /// <summary>
        /// Returns an empty string instead of null when no number is set.
        /// </summary>
        public override string ToString()
        {
            return Number ?? string.Empty;
        }
        #endregion Functions
    }
    /// <summary>
    /// Column references for tb_phone_number; the names must match the Column attributes on
    /// PhoneNumber.
    /// </summary>
    public class PhoneNumberTable : VendoTable
    {
        public SqlColumn Id { get { return Column("id"); } }
        public SqlColumn Flag { get { return Column("flag"); } }
        public SqlColumn ConnectedObjectDataType { get { return Column("connected_object_data_type"); } }
        public SqlColumn ConnectedObjectID { get { return Column("connected_object_id"); } }
        public SqlColumn Number { get { return Column("number"); } }
        public SqlColumn NormalizedNumber { get { return Column("normalized_number"); } }
        public SqlColumn InternalNumber { get { return Column("internal_number"); } }
        public SqlColumn Notes { get { return Column("notes"); } }

        public PhoneNumberTable() : base("tb_phone_number") { }

        /// <summary>
        /// Names "id" as the id column, matching the Key column on PhoneNumber.
        /// </summary>
        public override string GetIdColumnName()
        {
            return "id";
        }

        /// <summary>
        /// These bit indexes must match the PhoneNumber helpers; otherwise SQL filters and entity
        /// properties disagree.
        /// </summary>
        public SqlExpression IsPhone { get { return SqlExpression.IsBitOn(Flag, 0); } }
        public SqlExpression IsFax { get { return SqlExpression.IsBitOn(Flag, 1); } }
        public SqlExpression IsCellPhone { get { return SqlExpression.IsBitOn(Flag, 2); } }
        public SqlExpression IsSms { get { return SqlExpression.IsBitOn(Flag, 3); } }
        public SqlExpression IsUnoficial { get { return SqlExpression.IsBitOn(Flag, 4); } }
        public SqlExpression AllowSendCommercialInformation { get { return SqlExpression.IsBitOn(Flag, 5); } }
        public SqlExpression AllowSendMessagesAndNewsletters { get { return SqlExpression.IsBitOn(Flag, 6); } }
    }
}
