/*
 * Describes tb_user_field_definition for SQL building, with one SqlColumn per mapped column of
 * UserFieldDefinition and id as the key column.
 */
using Allaren.API.DTO;
using TalteZa.Data;

namespace TalteZa.Entities
{
	public class UserFieldDefinitionTable : AllarenTable
	{
		public ELMEVEX.Sql.SqlColumn Id => Column("id");
		public ELMEVEX.Sql.SqlColumn Flag => Column("flag");
		public ELMEVEX.Sql.SqlColumn Type => Column("type");
		public ELMEVEX.Sql.SqlColumn ObjectDataType => Column("object_data_type");
		public ELMEVEX.Sql.SqlColumn OwnerDataType => Column("owner_data_type");
		public ELMEVEX.Sql.SqlColumn OwnerKind => Column("owner_kind");
		public ELMEVEX.Sql.SqlColumn Name => Column("name");
		public ELMEVEX.Sql.SqlColumn InternalName => Column("internal_name");
		public ELMEVEX.Sql.SqlColumn DictionaryId => Column("dictionary_id");
		public ELMEVEX.Sql.SqlColumn DictionarySizesId => Column("dictionary_sizes_id");
		public ELMEVEX.Sql.SqlColumn DefaultValue => Column("default_value");
		public ELMEVEX.Sql.SqlColumn NumberDecimalPlaces => Column("number_decimal_places");

		public UserFieldDefinitionTable() : base("tb_user_field_definition")
		{
		}

		public override string GetIdColumnName()
		{
			return "id";
		}

		/// <summary>
		/// Bits 0 to 3 of flag hold IsMain, ContainsDescription, IsDefaultShown and IsEditable.
		/// These expressions test the bits inside SQL, whereas the like-named bool properties on
		/// UserFieldDefinition are separate fields that are not read from Flag.
		/// </summary>
		public ELMEVEX.Sql.SqlExpression IsMain => ELMEVEX.Sql.SqlExpression.IsBitOn(Flag, 0);
		public ELMEVEX.Sql.SqlExpression ContainsDescription => ELMEVEX.Sql.SqlExpression.IsBitOn(Flag, 1);
		public ELMEVEX.Sql.SqlExpression IsDefaultShown => ELMEVEX.Sql.SqlExpression.IsBitOn(Flag, 2);
		public ELMEVEX.Sql.SqlExpression IsEditable => ELMEVEX.Sql.SqlExpression.IsBitOn(Flag, 3);
	}
}
