/*
 * Holds one flag per kind of related record to show; IsActive tells whether any flag is set, and
 * no flag set means show all. GetRelatedElements reads every bool property except IsActive by
 * reflection and sends the names of the set ones, so property names act as relation names.
 */
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Documents.Data.Models
{
    /// <summary>
    /// Which kinds of records related to a document the "Dokumenty skojarzone" list shows (DocumentsRelatedObjectsVM's filter).
    /// </summary>
    public class DocumentsRelatedObjectsFiltersModel : IFilter
    {
        public bool IsActive => Awiza || Generowane || Konwersje || Korekty || Logistyka || Magazynowe || Pierwotne || PlanyZlecenia
                                || Wersje || Zaliczki || Zlecenia || ZrodlaRealizacji;

        public bool Awiza { get; set; }
        public bool Generowane { get; set; }
        public bool Konwersje { get; set; }
        public bool Korekty { get; set; }
        public bool Logistyka { get; set; }
        public bool Magazynowe { get; set; }
        public bool Pierwotne { get; set; }
        public bool PlanyZlecenia { get; set; }
        public bool Wersje { get; set; }
        public bool Zaliczki { get; set; }
        public bool Zlecenia { get; set; }
        public bool ZrodlaRealizacji { get; set; }
    }
}
