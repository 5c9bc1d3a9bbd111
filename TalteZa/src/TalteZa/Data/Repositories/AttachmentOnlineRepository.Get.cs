using Allaren.Logic;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories
{
	public partial class AttachmentOnlineRepository
	{
		/// <summary>
		/// Zwraca załącznik o podanym ID z jego zawartością (API podaje załączniki po ID tylko przez ich zawartość).
		/// </summary>
		public Attachment Get(params object[] key)
		{
			var id = (int)key[0];
			return new Attachment
			{
				Id = id,
				Content = ProfileManager.Instance.Api.VendoUserContext.MediaZalaczniki.Zawartosc(id)
			};
		}
	}
}
