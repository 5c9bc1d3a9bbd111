/*
 * Maps a row of main.tb_article_group, keyed by the pair Id and KindId, with a nullable ParentId
 * and EKindId as an unchecked enum view of KindId.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO.Magazyn;

namespace TalteZa.Entities {
    [Table("tb_article_group", Schema = "main")]
    public class ArticleGroup : IArticleGroup, IDictionaryItem {
        public GrupaTowarowRodzaj EKindId {
            get => (GrupaTowarowRodzaj)this.KindId;
            set => this.KindId = (int)value;
        }
        

        // Schema ----------------------------
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        /// <summary>
        /// Second Key column: the same Id may appear under different kinds, so a lookup needs both
        /// values.
        /// </summary>
        [Key, Column("kind_id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int KindId { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("parent_id")]
        public int? ParentId { get; set; }
        // ------------------------------------
    }
}
