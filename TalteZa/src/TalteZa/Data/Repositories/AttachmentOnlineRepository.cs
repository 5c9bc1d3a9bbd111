/*
 * Serves attachments straight from the Vendo API, through the current profile's user context,
 * rather than from the local database. Lists come from an owner query, and content is fetched with
 * a separate call per attachment Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using Allaren.Data.Integration;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Media;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
	public partial class AttachmentOnlineRepository : IAttachmentRepository
	{
		public int Upsert(Attachment entity)
		{
			// Only attachments not yet in Vendo can be added. There is no update path, so an
			// existing attachment raises NotSupportedException.
			if (entity.IsInVendo())
				throw new NotSupportedException();

			// Plik-typed attachments go through DodajPlik and every other type through
			// DodajObiekt, each built by its own mapper.
			var result = entity.EType == ZalacznikTyp.Plik ?
				ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.DodajPlik(VendoMapper.CreateAttachmentFile(entity), null) :
				ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.DodajObiekt(VendoMapper.CreateAttachmentObject(entity), null);

			return result.ID;
		}

		public int Upsert(IEnumerable<Attachment> entities)
		{
			foreach (var entity in entities)
			{
				Upsert(entity);
			}

			// The ID returned for each item is discarded and not written back to the entity. The
			// result is the item count, and computing it enumerates the sequence a second time.
			return entities.Count();
		}

		public IEnumerable<Attachment> GetByOwner(TypDanychRekordu ownerDataType, int ownerId)
		{
			var attachments = ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.Lista(VendoQueryHelper.GetAttachmentQuery(ownerDataType, new[] { ownerId })).Select(x => VendoMapper.ReadAttachment(x)).ToList();

			foreach (var attachment in attachments)
			{
				// This makes one extra API call per attachment. Entries without an Id keep the
				// Content the mapper gave them.
				if (attachment.Id != null)
					attachment.Content = ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.Zawartosc(attachment.Id.Value);
			}

			return attachments;
		}

		public IList<AttachmentListItemModel> GetAttachmentListByOwner(TypDanychRekordu ownerDataType, int ownerId)
		{
			return VendoApiLazyArray.Create(
				VendoQueryHelper.GetAttachmentQuery(ownerDataType, new[] { ownerId }),
				ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.Lista,
				VendoMapper.ReadAttachmentListItem
			);
		}

		/// <inheritdoc/>
		public string GetContent(int attachmentId)
		{
			return ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.Zawartosc(attachmentId);
		}

        object Allaren.Data.Repositories.IRepository.Get(params object[] key)
        {
			return Get(key);
		}

        public bool Delete(Attachment entity) 
		{
			// The cast throws if Id is null. True is returned whenever Usun does not throw.
			ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.Usun((int)entity.Id);
			return true;
		}
    }
}
