/*
 * List row for one article price: group name, net and gross price and currency code, with the
 * ArticlePrice entity fetched by Id on first Model read and cached.
 */
using ELMEVEX;
using Vendo.Entities;
using TalteZa.Entities;

namespace TalteZa.Models.Articles {
  public class ArticlePriceListItemModel : IEntityContainer<ArticlePrice> {
    private ArticlePrice _model;
    public ArticlePrice Model {
      get { return _model ?? (_model = Data.UnitOfWork.Instance.ArticlePriceRepository.Get(Id)); }
    }

    public int Id { get; set; }
    public string GroupName { get; set; }
    public decimal NetPrice { get; set; }
    public decimal GrossPrice { get; set; }
    public string CurrencyCode { get; set; }
  }
}
