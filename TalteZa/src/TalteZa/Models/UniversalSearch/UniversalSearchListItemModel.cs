/*
 * A search result row holding Group, Title, Description and Link strings.
 */
namespace TalteZa.Models.UniversalSearch
{
	public class UniversalSearchListItemModel
	{
		#region Properties

		public string Group { get; set; }

		public string Title { get; set; }

		public string Description { get; set; }

		public string Link { get; set; }
		#endregion
	}
}
