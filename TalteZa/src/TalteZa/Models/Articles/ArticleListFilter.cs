/*
 * Filter for an article list; IFilter.IsActive counts only the two group values, so Kind and
 * ShowZeroStates alone leave it inactive.
 */
using Allaren.UI.ViewModels;

namespace TalteZa.Models.Articles
{
	public class ArticleListFilter : IFilter
	{
		#region Properties

		bool IFilter.IsActive => Group1 != null || Group2 != null;

		public int? Group1 { get; set; }

		public int? Group2 { get; set; }

		public int? Kind { get; set; }

		public bool ShowZeroStates { get; set; } = true;

		#endregion
	}
}
