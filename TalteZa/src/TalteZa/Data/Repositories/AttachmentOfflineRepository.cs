/*
 * Reads attachments from the local database. GetByOwner and GetAttachmentListByOwner use the same
 * owner-type, owner-Id and Id filter, so they return the same rows: the first as full entities,
 * the second as a cursor-backed list of lightweight list items. GetContent reads only the content
 * column of a single attachment.
 */
using System.Collections.Generic;
using ELMEVEX.Sql;
using ELMEVEX.Data.DB;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Media;

namespace TalteZa.Data.Repositories
{
	public class AttachmentOfflineRepository : OfflineRepository<Attachment, AttachmentTable>, IAttachmentRepository
	{
		/// <inheritdoc/>
		public IEnumerable<Attachment> GetByOwner(TypDanychRekordu ownerDataType, int ownerId)
		{
			var select = new SqlQuerySelect();
			var table = select.From.Add<AttachmentTable>();
			// Only rows with a negative Id are returned. OfflineRepository.OnUpdating gives
			// negative Ids to attachments saved locally without one, so rows with positive Ids are
			// left out.
			select.Where.Add(SqlExpression.IsLess(table.Id, SqlExpression.Argument(0)));
			select.Where.AddEquals(table.OwnerId, SqlExpression.Argument(ownerId));
			select.Where.AddEquals(table.OwnerDataType, SqlExpression.Argument(ownerDataType));
			select.Select.AddAll();

			using (var link = CreateLink())
			{
				return link.Execute<Attachment>(select);
			}
		}

		/// <inheritdoc/>
		public IList<AttachmentListItemModel> GetAttachmentListByOwner(TypDanychRekordu ownerDataType, int ownerId)
		{
			var select = new SqlQuerySelect();
			var table = select.From.Add<AttachmentTable>();
			select.Where.Add(SqlExpression.IsLess(table.Id, SqlExpression.Argument(0)));
			select.Where.AddEquals(table.OwnerId, SqlExpression.Argument(ownerId));
			select.Where.AddEquals(table.OwnerDataType, SqlExpression.Argument(ownerDataType));
			// Each column is aliased to the matching AttachmentListItemModel property name, so the
			// cursor can fill the model by name.
			select.Select.Add(table.Id, nameof(AttachmentListItemModel.Id));
			select.Select.Add(table.Name, nameof(AttachmentListItemModel.Name));
			select.Select.Add(table.Type, nameof(AttachmentListItemModel.Type));
			select.Select.Add(table.OwnerDataType, nameof(AttachmentListItemModel.OwnerDataType));
			select.Select.Add(table.OwnerId, nameof(AttachmentListItemModel.OwnerId));

			return new DbCursorList<AttachmentListItemModel>(DbManager.CursorManager.CreateCursor(select), true);
		}

		/// <inheritdoc/>
		public string GetContent(int attachmentId)
		{
			var select = new SqlQuerySelect();
			var table = select.From.Add<AttachmentTable>();
			// There is no negative-Id filter here, so the content of any stored attachment can be
			// read by its Id.
			select.Where.AddEquals(table.Id, SqlExpression.Argument(attachmentId));
			select.Select.Add(table.Content, nameof(Attachment.Content));

			using (var link = CreateLink())
			{
				return link.ExecuteScalar<string>(select);
			}
		}
	}
}
