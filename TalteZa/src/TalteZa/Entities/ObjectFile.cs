/*
 * Maps rows of main.tb_objectfile to ObjectFile, a LogicEntity that also implements
 * IMediaFileEntity, and gives queries an ObjectFileTable. The entity's Table attribute reads
 * TableName from ObjectFileTable, so both share one constant for the name. The integer columns
 * ObjectDataType and Type get enum views, EObjectDataType and EType, that cast in both directions.
 */
using System;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Allaren.API.DTO.Media;
using TalteZa.Data;

namespace TalteZa.Entities
{
	[Table(ObjectFileTable.TableName, Schema = "main")]
	public class ObjectFile : LogicEntity, ILogicEntity, Allaren.Entities.IMediaFileEntity
	{
		[Key]
		[Column("of_id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		[Column("of_name")]
		public string Name { get; set; }

		[Column("of_description")]
		public string Description { get; set; }

		[Column("of_extension")]
		public string Extension { get; set; }

		[Column("of_objectdatatype")]
		public int ObjectDataType { get; set; }

		[Column("of_objectid")]
		public int ObjectId { get; set; }

		[Column("of_type")]
		public int Type { get; set; }

		[Column("of_content")]
		public string Content { get; set; }

		/// <summary>
		/// Returns the fixed PlikObiektu type of this record itself; ObjectDataType is a separate
		/// stored value read through EObjectDataType.
		/// </summary>
		public override Allaren.API.DTO.TypDanychRekordu GetDataType() => Allaren.API.DTO.TypDanychRekordu.PlikObiektu;

		/// <summary>
		/// The cast accepts any stored integer, so values outside TypDanychRekordu come back
		/// unchanged rather than failing; EType below behaves the same way.
		/// </summary>
		public Allaren.API.DTO.TypDanychRekordu EObjectDataType
		{
			get => (Allaren.API.DTO.TypDanychRekordu)ObjectDataType;

			set { ObjectDataType = (int)value; }
		}

		public Allaren.API.DTO.Media.PlikObiektuTyp EType
		{
			get => (Allaren.API.DTO.Media.PlikObiektuTyp)Type;

			set { Type = (int)value; }
		}

	}

	public class ObjectFileTable : AllarenTable
	{
		public const string TableName = "tb_objectfile";

		public const string SchemaName = "main";

		public const string SchemaAndTableName = "main.tb_objectfile";

		public const string IdColumn = "of_id";

		public const string NameColumn = "of_name";

		public const string DescriptionColumn = "of_description";

		public const string ExtensionColumn = "of_extension";

		public const string ObjectDataTypeColumn = "of_objectdatatype";

		public const string ObjectIdColumn = "of_objectid";

		public const string TypeColumn = "of_type";

		public const string ContentColumn = "of_content";

		public SqlColumn Id => Column(IdColumn);

		public SqlColumn Name => Column(NameColumn);

		public SqlColumn Description => Column(DescriptionColumn);

		public SqlColumn Extension => Column(ExtensionColumn);

		public SqlColumn ObjectDataType => Column(ObjectDataTypeColumn);

		public SqlColumn ObjectId => Column(ObjectIdColumn);

		public SqlColumn Type => Column(TypeColumn);

		public SqlColumn Content => Column(ContentColumn);

		/// <summary>
		/// The base receives SchemaAndTableName with the main prefix, while the other tables here
		/// pass a bare table name.
		/// </summary>
		public ObjectFileTable() : base(SchemaAndTableName)
		{
		}

		public override string GetIdColumnName() => IdColumn;
	}
}
