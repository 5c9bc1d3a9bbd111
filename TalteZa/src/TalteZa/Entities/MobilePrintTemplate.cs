/*
 * Maps rows of main.tb_mobileprinttemplate to MobilePrintTemplate, a LogicEntity, and gives
 * queries a MobilePrintTemplateTable whose column names are public constants. Active and default
 * state share the Flag integer at bits 0 and 1. The entity reads and writes them through
 * FlagGetBit and FlagSetBit, while the table's SQL uses FlagBit at the same positions.
 */
using ELMEVEX;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Allaren.API.DTO;
using Allaren.API.DTO.Att;
using TalteZa.Data;

namespace TalteZa.Entities
{
	[Table("tb_mobileprinttemplate", Schema = "main")]
	public class MobilePrintTemplate : LogicEntity, ILogicEntity
	{
		[Key]
		[Column("mpt_id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>
		/// DataType is a stored column and is separate from GetDataType, which always returns
		/// MobilePrintTemplate.
		/// </summary>
		[Column("mpt_datatype")]
		public TypDanychRekordu DataType { get; set; }

		[Column("mpt_kind")]
		public int? Kind { get; set; }

		[Column("mpt_subkind")]
		public int? Subkind { get; set; }

		[Column("mpt_name")]
		public string Name { get; set; }

		[Column("mpt_content")]
		public string Content { get; set; }

		[Column("mpt_flag")]
		public int Flag { get; set; }

		public override TypDanychRekordu GetDataType() => TypDanychRekordu.MobilePrintTemplate;

		public bool IsActive
		{
			get => Flag.FlagGetBit(0);
			set { Flag = Flag.FlagSetBit(0, value); }
		}

		public bool IsDefault
		{
			get => Flag.FlagGetBit(1);
			set { Flag = Flag.FlagSetBit(1, value); }
		}
	}

	/// <summary>
	/// Unlike the other tables here, this derives from SqlTable directly and has no GetIdColumnName
	/// override; the alias constructor lets one query use the table twice under different names.
	/// </summary>
	public class MobilePrintTemplateTable : SqlTable
	{
		public const string TableName = "tb_mobileprinttemplate";

		public const string IdColumn = "mpt_id";

		public const string DataTypeColumn = "mpt_datatype";

		public const string KindColumn = "mpt_kind";

		public const string SubkindTypeColumn = "mpt_subkind";

		public const string NameColumn = "mpt_name";

		public const string ContentColumn = "mpt_content";

		public const string FlagColumn = "mpt_flag";

		public SqlColumn Id => Column(IdColumn);

		public SqlColumn DataType => Column(DataTypeColumn);

		public SqlColumn Kind => Column(KindColumn);

		public SqlColumn Subkind => Column(SubkindTypeColumn);

		public SqlColumn Name => Column(NameColumn);

		public SqlColumn Content => Column(ContentColumn);

		public SqlColumn Flag => Column(FlagColumn);

		public MobilePrintTemplateTable(string alias) : base(TableName, alias)
		{
		}

		public MobilePrintTemplateTable() : base(TableName)
		{
		}

		public SqlExpression IsActive => SqlExpression.FlagBit(Flag, 0);

		public SqlExpression IsDefault => SqlExpression.FlagBit(Flag, 1);
	}
}
