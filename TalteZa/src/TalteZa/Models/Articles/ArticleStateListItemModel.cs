/*
 * List row for an article's stock in a warehouse: two quantities and a unit code, with the
 * ArticleState entity fetched by Id on first Model read and cached.
 */
using ELMEVEX;
using Vendo.Entities;
using TalteZa.Entities;

namespace TalteZa.Models.Articles {
  public class ArticleStateListItemModel : IEntityContainer<ArticleState> {
    private ArticleState _model;
    public ArticleState Model {
      get { return _model ?? (_model = Data.UnitOfWork.Instance.ArticleStateRepository.Get(Id)); }
    }

    public int Id { get; set; }
    public string WarehouseName { get; set; }
    public decimal QuantityTrader { get; set; }
    public decimal QuantityReal { get; set; }
    public string UnitCode { get; set; }
  }
}
