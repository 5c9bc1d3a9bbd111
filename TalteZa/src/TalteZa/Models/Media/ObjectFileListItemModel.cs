/*
 * An object file row that builds its ObjectFile from its own fields instead of loading it from a
 * repository.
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
	public class ObjectFileListItemModel : IEntityContainer<ObjectFile>
	{
		#region Properties

		public ObjectFile Model
		{
			get
			{
				// Each read returns a new instance without ParentId or Type, so edits made to it
				// are not kept.
				return new ObjectFile { Id = Id, Name = Name, ObjectId = ObjectId, EObjectDataType = ObjectDataType };
			}
		}

		public int Id { get; set; }

		public string Name { get; set; }

		public int ObjectId { get; set; }

		public TypDanychRekordu ObjectDataType { get; set; }

		public int? ParentId { get; set; }

		public PlikObiektuTyp Type { get; set; }
		#endregion
	}
}
