using System;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX;
using TalteZa.Data;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using Vendo.Entities;

namespace TalteZa.Entities
{
	/// <summary>Infromacje o zalacznikach</summary>
	[Table("tb_attachment", Schema = "main")]
	public class Attachment : LogicEntity, ILogicEntity, IMediaFileEntity
	{
		/// <summary>typ załącznika</summary>
		public ZalacznikTyp EType
		{
			get { return (ZalacznikTyp)this.Type; }
			set { this.Type = (int)value; }
		}

		/// <summary>Typ obiektu do ktorego nalezy zalacznik</summary>
		public TypDanychRekordu EObjectDataType
		{
			get { return (TypDanychRekordu)this.ObjectDataType; }
			set { this.ObjectDataType = (int)value; }
		}

		/// <summary>Typ wlasciciela załącznika</summary>
		public TypDanychRekordu EOwnerDataType
		{
			get { return (TypDanychRekordu)this.OwnerDataType; }
			set { this.OwnerDataType = (int)value; }
		}

		/// <summary>Wskazuje czy ten załącznik jest głównym załącznikiem obiektu</summary>
		public bool IsMain
		{
			get { return GetIsMain(this.Flag); }
			set { this.Flag = SetIsMain(this.Flag, value); }
		}

		#region Methods

		/// <summary>Nazwa obiektu bazodanowego</summary>
		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.Załączniki;
		}

		#endregion Methods

		#region Statics

		/// <summary>Pobiera informację czy załącznik jest określony dla głównego załącznika</summary>
		public static bool GetIsMain(int flag)
		{
			return ELMEVEX.Utils.IntExtensions.FlagGetBit(flag, 0);
		}

		/// <summary>Ustawia informację czy załącznik jest określony dla głównego załącznika</summary>
		public static int SetIsMain(int flag, bool value)
		{
			return ELMEVEX.Utils.IntExtensions.FlagSetBit(flag, 0, value);
		}

		#endregion Statics

		/// <summary>Obsługuje konwersję do napisu</summary>
		public override string ToString()
		{
			// nazwa załącznika może byuc pusta
			// podobnie jak zawartość, dlatego zmieniam sposób pobierania nazwy zalacznika
			return DataHelper.FirstNotNullOrEmpty(this.Name, this.Id.ToString()) ?? string.Empty;
		}

		#region DB

		/// <summary>Id pozycji</summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>Flaga</summary>
		[Column("flag")]
		public int Flag { get; set; }

		/// <summary>Nazwa załącznika</summary>
		[Column("name")]
		public string Name { get; set; }

		/// <summary>Typ załącznika</summary>
		[Column("type")]
		public int Type { get; set; }

		/// <summary>Zawartość załącznika</summary>
		[Column("content")]
		public string Content { get; set; }

		/// <summary>Id właściciela obiektu</summary>
		[Column("object_id")]
		public int ObjectId { get; set; }

		/// <summary>Typ właściciela obiektu</summary>
		[Column("object_data_type")]
		public int ObjectDataType { get; set; }

		/// <summary>Id właściciela załącznika. W przypadku braku będzie równy 0</summary>
		[Column("owner_id")]
		public int OwnerId { get; set; }

		/// <summary>Typ właściciela załącznika. W przypadku braku będzie równy typ właściciela obiektu</summary>
		[Column("owner_data_type")]
		public int OwnerDataType { get; set; }

		#endregion DB
	}

	/// <summary>Informacje o zalacznikach</summary>
	public class AttachmentTable : VendoTable
	{
		#region DB

		/// <summary>Informacja, czy załącznik jest głównym załącznikiem obiektu</summary>
		public SqlExpression IsMain { get { return SqlExpression.IsBitOn(this.Flag, 0); } }

		/// <summary>Id pozycji</summary>
		public SqlColumn Id { get { return Column("id"); } }

		/// <summary>Flaga</summary>
		public SqlColumn Flag { get { return Column("flag"); } }

		/// <summary>Nazwa załącznika</summary>
		public SqlColumn Name { get { return Column("name"); } }

		/// <summary>Typ załącznika</summary>
		public SqlColumn Type { get { return Column("type"); } }

		/// <summary>Zawartość załącznika</summary>
		public SqlColumn Content { get { return Column("content"); } }

		/// <summary>Id właściciela obiektu</summary>
		public SqlColumn ObjectId { get { return Column("object_id"); } }

		/// <summary>Typ właściciela obiektu</summary>
		public SqlColumn ObjectDataType { get { return Column("object_data_type"); } }

		/// <summary>Id właściciela załącznika. W przypadku braku będzie równy 0</summary>
		public SqlColumn OwnerId { get { return Column("owner_id"); } }

		/// <summary>Typ właściciela załącznika. W przypadku braku będzie równy typ właściciela obiektu</summary>
		public SqlColumn OwnerDataType { get { return Column("owner_data_type"); } }

		#endregion DB

		/// <summary>Konstruktor</summary>
		public AttachmentTable() : base("tb_attachment") { }

		/// <summary>Zwraca kolumne dla idenfytikatora</summary>
		public override string GetIdColumnName()
		{
			return "id";
		}
	}
}
