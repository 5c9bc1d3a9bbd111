/*
 * Displays the designer source's dictionary as indented JSON in a code view. The dictionary is
 * serialized again on every read of Json, so the view follows its current entries.
 */
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    internal class DictionaryPreviewWindow : ViewModelUnitDesignerWindow
    {
        private string _json;


        [UILayout(10, RowSizeMode = SizeMode.Fill), UILabel(false), UIString(UIStringType.MultiLine, CodeSyntax = "json")]
        public string Json
        {
            get
            {
                _json = JsonSerializer.Serialize(UnitDesigner.Source.Dictionary, true);
                return _json;
            }
        }


        public DictionaryPreviewWindow(ViewModelUnitDesigner unitDesigner)
            : base(unitDesigner)
        {
        }
    }
}
