/*
 * A conversation row; Name reads Model.Name, so Model must be set before Name is read.
 */
using System;

using TalteZa.Entities;

namespace TalteZa.Models.Chat
{
	public class ConversationListItemModel
	{
		#region Properties

		public Conversation Model { get; set; }

		public int Id { get; set; }

		public string Name => Model.Name;

		public DateTime LastMessageDate { get; set; }

		#endregion
	}
}
