/*
 * Holds an attachment's Name and Content as strings.
 */
namespace TalteZa.Models.Media
{
	public class EmailAttachmentListItemModel
	{
		#region Properties

		public string Name { get; set; }

		public string Content { get; set; }
		#endregion
	}
}
