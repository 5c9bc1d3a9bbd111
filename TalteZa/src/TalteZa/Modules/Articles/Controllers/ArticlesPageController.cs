/*
 * Backs the commands on the article list page: scanning a code to open the matching article card,
 * and adding a new article. Add is enabled only when the app is online, article editing is enabled
 * in settings and the user holds the TowaryEdycja permission.
 */
using System;
using Vendo.API.DTO.Magazyn;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Data;
using TalteZa.Data.Settings;
using TalteZa.Device.Helpers;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Controllers;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.Articles.Controllers
{
	[UINavigationMenu(new[] { "Scan", "Filter" })]
	[UIHotMenu(new[] { nameof(Add) })]
	public class ArticlesPageController : ListAllEntityController<Article>
	{
		[UIIcon(typeof(AppIcons), "Scanner")]
		public void Scan()
		{
			// Found articles open their card. An unknown code shows a warning quoting the scanned
			// code. Errors are posted back through UIManager.Post before being shown.
			VendoScannerHelper.FindArticle(
				(code, article) =>
				{
					if (article != null)
						CardManager.ShowCard(article);
					else
						UIManager.ShowMessage(this, DataStateType.Warning, $"Nie odnaleziono towaru dla kodu: \n{code}");
				},
				(ex) => UIManager.Post(this, () => UIManager.ShowException(this, ex)),
				false);
		}

		[UIBrowsable(false), UIIcon(typeof(AppIcons), "Add"), UIStyle(BackgroundColor = "Red"), UIAction]
		public void Add(ArticlesPageVM vm)
		{
			// The create card opens with no initial data, and its callback does nothing after the
			// card closes.
			CardManager.ShowCreateArticleCard(null, (x) =>
			{
			});
		}

		public IUICommandStatus CanAdd(ArticlesPageVM vm)
		{
			return CreateStatus(AppContext.IsOnline && SettingsManager.Current.EnableArticlesEdition && VendoPermissionManager.HasPermission(UprawnienieTyp.TowaryEdycja));
		}
	}
}
