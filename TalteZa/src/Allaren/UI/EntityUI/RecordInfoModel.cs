using Vendo.API.DTO;

namespace Allaren.UI.EntityUI
{
    /// <summary>
    /// A record related to another one as a list shows it: its data type, key and display text (the document's related records).
    /// </summary>
    public class RecordInfoModel
    {
        public TypDanychRekordu DataType { get; set; }

        public int Id { get; set; }

        public string Display { get; set; }
    }
}
