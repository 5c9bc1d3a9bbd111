/*
 * Maps one row of main.tb_user_dictionary_element: a dictionary element with its flag, text, value
 * and optional article id.
 */
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
	[Table("tb_user_dictionary_element", Schema = "main")]
	public class UserDictionaryElement
	{
		/// <summary>
		/// The key is supplied by the application, not generated by the database.
		/// </summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		[Column("flag")] public int Flag { get; set; }

		[Column("dictionary_id")] public int? DictionaryId { get; set; }

		[Column("text")] public string Text { get; set; }

		[Column("article_id")] public int? ArticleId { get; set; }

		[Column("value")] public string Value { get; set; }
	}
}
