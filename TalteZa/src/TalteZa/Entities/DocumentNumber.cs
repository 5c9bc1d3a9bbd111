using ELMEVEX.Data.DB.Entity.Schema;
using TalteZa.Data;

namespace TalteZa.Entities
{
    /// <summary>
    /// Numeracja dokumentu
    /// </summary>
    [Table("tb_document_number", Schema = "main")]
    public class DocumentNumber
    {
        /// <summary>
        /// Wzorzec
        /// </summary>
        [Key]
        [Column("pattern")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Pattern { get; set; }

        /// <summary>
        /// Pierwszy numer
        /// </summary>
        [Column("first_number")]
        public int FirstNumber { get; set; }

        /// <summary>
        /// Następny numer
        /// </summary>
        [Column("next_number")]
        public int NextNumber { get; set; }
    }
}
