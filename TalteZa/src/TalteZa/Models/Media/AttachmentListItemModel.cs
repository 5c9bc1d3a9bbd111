/*
 * An attachment row that names both an owner and an object, each by a TypDanychRekordu and an Id,
 * with the Attachment loaded lazily by Id.
 */
using System;

using Allaren.API.DTO;
using Allaren.API.DTO.Media;
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.Media
{
	public class AttachmentListItemModel : IEntityContainer<Attachment>
	{
		#region Properties

		public Attachment Model => _model ?? (_model = UnitOfWork.Instance.AttachmentRepository.Get(Id));

		public int Id { get; set; }

		public string Name { get; set; }

		public ZalacznikTyp Type { get; set; }

		/// <summary>
		/// Each TypDanychRekordu value pairs with the Id declared after it.
		/// </summary>
		public TypDanychRekordu OwnerDataType { get; set; }

		public int OwnerId { get; set; }

		public TypDanychRekordu ObjectDataType { get; set; }

		public int ObjectId { get; set; }
		#endregion

		#region Fields

		private Attachment _model;

		#endregion
	}
}
