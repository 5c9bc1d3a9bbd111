
namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// A cooperant of a technology's cooperation operation (list item).
    /// </summary>
    public class TechnologyOperationCooperant
    {
        public int? Id { get; set; }

        public string KooperantNazwa { get; set; }

        public string OperacjaNazwa { get; set; }
    }
}
