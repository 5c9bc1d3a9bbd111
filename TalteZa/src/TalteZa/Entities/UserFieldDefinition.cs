/*
 * Maps a row of main.tb_user_field_definition, which defines one user field: its type, the record
 * data type it belongs to, an optional owner data type and kind, dictionary links, a default value
 * and the number of decimal places. IsRequired, OwnerExcludedKinds, DefaultValues and the four
 * bool properties have no Column attribute, so this mapping does not load them. The E-prefixed
 * properties convert the stored integers to enums in both directions.
 */
using System;
using Allaren.API.DTO;
using Allaren.API.DTO.PolaUzytkownika;
using ELMEVEX.Data.DB.Entity.Schema;


namespace TalteZa.Entities
{
	[Table("tb_user_field_definition", Schema = "main")]
	public class UserFieldDefinition
	{
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		[Column("flag")] public int Flag { get; set; }

		[Column("type")] public int Type { get; set; }

		[Column("object_data_type")] public int ObjectDataType { get; set; }

		[Column("owner_data_type")] public int? OwnerDataType { get; set; }

		[Column("owner_kind")] public int? OwnerKind { get; set; }
		public bool IsRequired { get; set; }

		[Column("name")] public string Name { get; set; }

		[Column("internal_name")] public string InternalName { get; set; }
		[Column("dictionary_id")] public int? DictionaryId { get; set; }
		[Column("dictionary_sizes_id")] public int? DictionarySizesId { get; set; }
		[Column("default_value")] public string DefaultValue { get; set; }
		[Column("number_decimal_places")] public int? NumberDecimalPlaces { get; set; }
		public int[] OwnerExcludedKinds { get; set; }
		public string[] DefaultValues { get; set; }

		/// <summary>
		/// A plain cast, so an integer with no matching PoleUzytkownikaTyp member yields an
		/// undefined enum value rather than an error.
		/// </summary>
		public PoleUzytkownikaTyp EType
		{
			get => (PoleUzytkownikaTyp) Type;
			set => Type = (int) value;
		}

		public TypDanychRekordu EObjectDataType
		{
			get => (TypDanychRekordu) ObjectDataType;
			set => ObjectDataType = (int) value;
		}

		/// <summary>
		/// A null OwnerDataType becomes a null enum, and null is written back as null.
		/// </summary>
		public TypDanychRekordu? EOwnerDataType
		{
			get => (TypDanychRekordu?) OwnerDataType;
			set => OwnerDataType = (int?) value;
		}

		public bool IsMultiple { get; set; }
		public bool ContainsDescription { get; set; }
		public bool IsDefaultShown { get; set; }
		public bool IsEditable { get; set; }

		/// <summary>
		/// Returns "" instead of null when Name is missing.
		/// </summary>
		public override string ToString()
		{
			return Name ?? string.Empty;
		}
	}
}
