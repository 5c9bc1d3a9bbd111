/*
 * Offers the selectable document kinds as id and name pairs. The kinds come from the supported
 * documents in settings and are filtered by permission, and ToString gives the list its resource
 * title.
 */
namespace TalteZa.Modules.Documents.ViewModels
{
	using Data;
	using Data.Settings;
	using Entities;
	using ELMEVEX.UI.Attributes;
	using UI.Attributes;
	using Modules.Documents;
	using Logic;
	using Resources;
	using System.Linq;
	using UI.ViewModels;
	using Allaren.UI.ViewModels;
	using Vendo.API.DTO.Pracownicy.Uprawnienia;

	public class DocumentKindsVM : SelectDisplayVM
	{
		public DocumentKindsVM()
			: base(false, false)
		{
			// A kind is listed when it is a draft and the app is offline, or when the user may
			// read documents of that kind; && binds tighter than ||, so the permission alone is
			// enough.
			foreach (var item in SettingsManager.Current.SupportedDocuments)
				if (SettingsManager.Current.SupportedDocuments.Contains(item))
					if (item == EDocumentKind.Draft && !UnitOfWork.Instance.IsOnline
					    || VendoPermissionManager.HasPermission(UprawnienieTyp.DocumentKindReadable, (int)item))
						Items.Add(new DisplayVM((int)item, DocumentHelper.GetKindName(item)));
		}

		public override string ToString()
		{
			return Names.DocumentKinds;
		}
	}
}
