/*
 * A chat message row whose Model is assigned directly rather than loaded lazily; IsOutgoing is
 * false when the profile has no user ID.
 */
using System;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Models.Chat
{
	public class MessageListItemModel : IEntityContainer<ChatMessage>
	{
		#region Properties

		public ChatMessage Model { get; set; }

		public int Id { get; set; }

		public int SenderId { get; set; }

		public DateTime SendingDate { get; set; }

		public string Content { get; set; }

		/// <summary>
		/// Id 0 gives one fixed label; otherwise the employee's name, or another fixed label when
		/// none is found.
		/// </summary>
		public string SenderName => SenderId == 0 ? "Allaren ERP" :
			(DbDictionaries.GetEmployee(SenderId)?.Name ?? "Nieaktywny");
		public bool IsOutgoing => SenderId == ProfileManager.Instance.Profile.AllarenUserID;
		#endregion
	}
}
