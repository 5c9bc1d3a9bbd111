/*
 * Shows the whole designer unit as indented JSON and accepts edits back. Every read serializes the
 * current builder again. Writing parses the text into a new unit builder and replaces the
 * designer's builder. Text that is unchanged, empty or fails to parse leaves the builder as it is.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design
{
    internal class JsonPreviewWindow : ViewModelUnitDesignerWindow
    {
        private string _json;
        private DesignViewModelUnitBuilder _jsonFor;


        [UILayout(10, RowSizeMode = SizeMode.Fill), UILabel(false), UIString(UIStringType.MultiLine, CodeSyntax = "json")]
        public string Json
        {
            get
            {
                var current = UnitDesigner.Builder;
                _jsonFor = current;
                _json = null;

                if (_jsonFor != null)
                    _json = DesignViewModelSerializer.UnitToJson(_jsonFor, true);

                return _json;
            }
            set
            {
                // Text equal to the last serialized output is not parsed again.
                if (_json == value) return;

                try
                {
                    if (!string.IsNullOrEmpty(value))
                        UnitDesigner.Builder = DesignViewModelSerializer.UnitFromJson(value);
                }
                catch
                {
                }
            }
        }


        public JsonPreviewWindow(ViewModelUnitDesigner unitDesigner)
            : base(unitDesigner)
        {
        }
    }
}
