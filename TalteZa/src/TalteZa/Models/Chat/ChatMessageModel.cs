/*
 * A chat message with its conversation, sender Id and name, sending time and content, and no
 * behavior.
 */
using System;
namespace TalteZa.Models.Chat
{
	public class ChatMessageModel
	{
		#region Properties

		public int Id { get; set; }

		public int ConversationId { get; set; }

		public int SenderId { get; set; }

		public DateTime SendingDate { get; set; }

		public string Content { get; set; }

		public string SenderName { get; set; }
		#endregion
	}
}
