/*
 * A chat user row holding Id, Name and an IsActive flag.
 */
namespace TalteZa.Models.Chat
{
	public class ChatUserListItemModel
	{
		#region Properties

		public int Id { get; set; }

		public string Name { get; set; }

		public bool IsActive { get; set; }
		#endregion
	}
}
