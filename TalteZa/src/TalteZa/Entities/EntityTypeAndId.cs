using System;
using Allaren.API.DTO;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>
	/// Pomocnicza struktura używana do przekazania informacji o typie obiektu i jego identyfikatorze
	/// </summary>
	public struct EntityTypeAndId
	{
		public static readonly EntityTypeAndId Empty = new EntityTypeAndId();

		/// <summary>
		/// Czy nie ustawiono id
		/// </summary>
		public bool IsEmpty => Type == null;

		public Type Type { get; }

		public int Id { get; }

		public EntityTypeAndId(Type type, int id)
		{
			Type = type;
			Id = id;
		}

		public static EntityTypeAndId Create<TEntity>(int? id)
		{
			return (id == null) ? Empty : new EntityTypeAndId(typeof(TEntity), id.Value);
		}
	}
}
