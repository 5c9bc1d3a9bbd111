using Allaren.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
	/// <summary>
	/// Płatność - obiekt pochodzący ze zdarzenia rozliczeniowego
	/// </summary>
	public class Payments : LogicEntity, ILogicEntity
	{
		public int? Id { get; set; }

		public override TypDanychRekordu GetDataType() => TypDanychRekordu.platnosc;
	}
}
