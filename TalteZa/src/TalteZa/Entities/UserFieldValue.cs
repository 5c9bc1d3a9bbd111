/*
 * Maps a row of main.tb_user_field_value: the value, with an optional description, of a user field
 * for one owner record. EOwnerDataType casts OwnerDataType both ways, and ToString returns "" for
 * a null Value.
 */
using ELMEVEX;
using ELMEVEX.Data.DB.Entity.Schema;
using Allaren.API.DTO;

namespace TalteZa.Entities
{
    [Table("tb_user_field_value", Schema = "main")]
    public class UserFieldValue
    {
        /// <summary>
        /// The key is composite: id, owner_id and owner_data_type together identify a row.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Key, Column("owner_id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int OwnerId { get; set; }

        [Key, Column("owner_data_type"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int OwnerDataType { get; set; }

        [Column("value")] public string Value { get; set; }
        [Column("description")] public string Description { get; set; }

        public TypDanychRekordu EOwnerDataType
        {
            get => (TypDanychRekordu) OwnerDataType;
            set => OwnerDataType = (int) value;
        }

        /// <summary>
        /// Index and Definition carry no column mapping, so they are not stored in this table.
        /// </summary>
        public int? Index { get; set; }

        public UserFieldDefinition Definition { get; set; }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }
    }
}
