using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
    /// <summary>
    /// Odniesienie do zdarzenia
    /// </summary>
    [Table("tb_event_reference", Schema = "main")]
    public class EventReference : LogicEntity, ILogicEntity
    {
    #region Properties

		/// <summary>
		/// Id
		/// </summary>
		[Column("id")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>
		/// Event
		/// </summary>
		[Column("event_id")]
		public int EventId { get; set; }

		/// <summary>
		/// Obiekt odniesieienia Id
		/// </summary>
		[Column("ref_id")]
		public int ReferenceId { get; set; }

		/// <summary>
		/// Obiekt odniesienia Typ
		/// </summary>
		[Column("ref_type")]
		public int ReferenceType { get; set; }

		public TypDanychRekordu EReferenceType
		{
			get { return (TypDanychRekordu)ReferenceType; }
			set { ReferenceType = (int)value; }
		}
    #endregion
        
    #region Methods
		/// <summary>
		/// Zwraca rodzaj tabeli danych
		/// </summary>
		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.ZdarzenieOdniesienie;
		}
    #endregion
    }
}
