/*
 * Builds address strings for creating new entities; the entity overload reads type and kind and
 * delegates.
 */
using Vendo.API.DTO;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Resources;
using Allaren.UI;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.ApplicationShortcuts
{
	public static class ShortcutsHelper
	{
		public static string CreateNewEntityAddress(ILogicEntity entity)
		{
			return CreateNewEntityAddress(entity.GetDataType(), entity.GetKind());
		}

		public static string CreateNewEntityAddress(TypDanychRekordu dataType, int? kind = null)
		{
			return
				$"talteza://create/shownew?type={(int)dataType}" +
				(kind != null ? $"&kind={kind}" : "");
		}
	}
}
