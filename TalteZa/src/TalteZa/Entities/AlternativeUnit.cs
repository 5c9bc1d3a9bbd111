/*
 * Describes the main.tb_alternative_unit table in two forms. AlternativeUnit holds one row, with
 * each property bound to a column by its attribute. AlternativeUnitTable returns the same column
 * names as SqlColumn values for building queries, and its Unit overloads produce join data toward
 * ArticleCharacteristicTable. The two classes share no state. They stay in step only because each
 * repeats the same column name strings, so renaming a column means changing both.
 */
using System;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>Jednostki alternatywne towaru</summary>
	[Table("tb_alternative_unit", Schema = "main")]
	public class AlternativeUnit
	{
		#region DB

		/// <summary>Id pozycji</summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		/// <summary>
		/// Not nullable, so every alternative unit row names an article.
		/// </summary>
		[Column("article_id")]
		public int ArticleId { get; set; }

		[Column("unit_id")]
		public int UnitId { get; set; }

		/// <summary>
		/// Stored as decimal, like Denominator, so the pair keeps fractional values without
		/// rounding to integers.
		/// </summary>
		[Column("numerator")]
		public decimal Numerator { get; set; }

		[Column("denominator")]
		public decimal Denominator { get; set; }

		#endregion DB
	}

	/// <summary>Jednostki alternatywne towaru</summary>
	public class AlternativeUnitTable : VendoTable
	{
		#region DB

		/// <summary>Id pozycji</summary>
		public SqlColumn Id { get { return Column("id"); } }

		public SqlColumn ArticleId { get { return Column("article_id"); } }

		public SqlColumn UnitId { get { return Column("unit_id"); } }

		public SqlColumn Numerator { get { return Column("numerator"); } }

		public SqlColumn Denominator { get { return Column("denominator"); } }

		#endregion DB

		/// <summary>Konstruktor</summary>
		public AlternativeUnitTable() : base("tb_alternative_unit") { }

		/// <summary>Zwraca kolumne dla idenfytikatora</summary>
		public override string GetIdColumnName()
		{
			// Must match the string used by the Id column property.
			return "id";
		}

		/// <summary>Dołącza powiązany obiekt <see cref="ArticleCharacteristicTable"/> przez klucz <see cref="UnitId"/>.</summary>
		public (ArticleCharacteristicTable Table, SqlCondition JoinCondition) Unit()
		{
			// Passes null as the extra condition, so the join rests on the UnitId column alone.
			return CreateJoinData<ArticleCharacteristicTable>(this.UnitId, null);
		}

		/// <summary>Dołącza powiązany obiekt <see cref="ArticleCharacteristicTable"/> przez klucz <see cref="UnitId"/>.</summary>
		public (ArticleCharacteristicTable Table, SqlCondition JoinCondition) Unit(Func<ArticleCharacteristicTable, SqlCondition> additionalCondition)
		{
			// The callback receives an ArticleCharacteristicTable and returns an extra
			// SqlCondition, which is passed on to CreateJoinData together with UnitId.
			return CreateJoinData<ArticleCharacteristicTable>(this.UnitId, additionalCondition);
		}
	}
}
