/*
 * List row for an article with code, name, optional quantities and prices, unit, currency and EAN,
 * also exposed as an IDictionaryItem; the full Article loads lazily.
 */
using ELMEVEX;
using Vendo.Entities;
using TalteZa.Entities;

namespace TalteZa.Models.Articles {
  public class ArticleListItemModel: IEntityContainer<Article>, IDictionaryItem {
    private Article _model;
    public Article Model {
      // Fetched by Id from ArticleRepository on first read, then cached.
      get { return _model ?? (_model = Data.UnitOfWork.Instance.ArticleRepository.Get(Id)); }
    }

    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public decimal? Quantity { get; set; }
    public decimal? QuantityDestination { get; set; }
    public string UnitCode { get; set; }
    public decimal? NetPrice { get; set; }
    public decimal? GrossPrice { get; set; }
    public string CurrencyCode { get; set; }
    public string EAN { get; set; }
  }
}
