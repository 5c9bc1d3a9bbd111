/*
 * Filter whose IsActive is always true; ActiveOnly starts as true.
 */
using Allaren.UI.ViewModels;

namespace TalteZa.Models.CRM
{
	public class ClientPeopleListFilter : IFilter
	{
		#region Properties

		public bool IsActive => true;

		public bool ActiveOnly { get; set; } = true;

		#endregion
	}
}
