/*
 * Client list filter; IsActive counts only Group and EmployeeAttendant, so Potential alone leaves
 * it inactive.
 */
using Allaren.UI.ViewModels;

namespace TalteZa.Models.CRM
{
	public class ClientListFilter : IFilter
	{
		#region Properties

		bool IFilter.IsActive => Group != null || EmployeeAttendant != null;

		public int? Group { get; set; }

		public int? EmployeeAttendant { get; set; }

		public bool Potential { get; set; }

		#endregion
	}
}
