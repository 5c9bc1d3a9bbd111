/*
 * Maps a row of main.tb_warehouse. IsDefault lives in bit 0 of Flag and is read and written
 * through the static GetIsDefault and SetIsDefault helpers, which work on any raw flag value.
 * Because they change only that bit, the other Flag bits are kept.
 */
using ELMEVEX;
using Allaren.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
    // magazyn
    [Table("tb_warehouse", Schema = "main")]
    public class Warehouse : IWarehouse
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Column("flag")] public int Flag { get; set; }
        [Column("code")] public string Code { get; set; }
        [Column("name")] public string Name { get; set; }
        [Column("description")] public string Description { get; set; }
        [Column("available")] public int Available { get; set; }

        public bool IsDefault
        {
            get => GetIsDefault(Flag);
            set => Flag = SetIsDefault(Flag, value);
        }

        public static bool GetIsDefault(int flag)
        {
            return flag.FlagGetBit(0);
        }

        public static int SetIsDefault(int flag, bool value)
        {
            return flag.FlagSetBit(0, value);
        }

        /// <summary>
        /// Only 1 reads as available, so a stored 2 reads as false. Setting the property writes
        /// exactly 1 or 0.
        /// </summary>
        public bool IsAvailable
        {
            get => Available == 1;
            set => Available = value ? 1 : 0;
        }

        /// <summary>
        /// The empty-string fallback means this never returns null.
        /// </summary>
        public override string ToString()
        {
            return DataHelper.FirstNotNullOrEmpty(Code, Name) ?? string.Empty;
        }
    }
}
