/*
 * Plain holder of an Id, Code and Name with no behavior.
 */
namespace TalteZa.Models.CRM
{
	public class CaseProcedureModel
	{
		#region Properties

		public int Id { get; set; }

		public string Code { get; set; }

		public string Name { get; set; }
		#endregion
	}
}
