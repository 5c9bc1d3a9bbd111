/*
 * Maps the id and name columns of tb_user_dictionary, and holds the dictionary's elements in an
 * array that has no column of its own.
 */
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
    [Table("tb_user_dictionary", Schema = "main")]
    public class UserDictionary
    {
        #region Columns
        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("id")]
        public int Id { get; set; }

        [Column("name")]
        public string Name { get; set; }
        #endregion Columns

        #region Fields
        /// <summary>
        /// Carries no Column attribute, unlike Id and Name, so it is not read from
        /// tb_user_dictionary by this mapping.
        /// </summary>
        public UserDictionaryElement[] Items { get; set; }
        #endregion Fields
    }
}
