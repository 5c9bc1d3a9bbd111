/*
 * Shows the C# code generated for the designer's active model in a multi-line code view. The Code
 * getter regenerates the text only when the active model's optimized builder differs from the one
 * it last used, and otherwise returns the stored text; if generation throws, the exception message
 * is shown in its place.
 */
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design
{
    internal class CodePreviewWindow : ViewModelUnitDesignerWindow
    {
        private string _code;
        private DesignViewModelBuilder _codeFor;


        [UILayout(10, RowSizeMode = SizeMode.Fill), UILabel(false), UIString(UIStringType.MultiLine, CodeSyntax = "csharp")]
        public string Code
        {
            get
            {
                var current = UnitDesigner.ActiveModel?.OptimizedBuilder;

                // When no model is active, current is null and _code stays null, so this branch
                // runs again on every read.
                if (_code is null || _codeFor != current)
                {
                    _codeFor = current;
                    _code = null;

                    if (_codeFor != null)
                    {
                        try { _code = DesignViewModelCodeProvider.GetModelCode(_codeFor, UnitDesigner.Source); }
                        catch (System.Exception exception) { _code = exception.Message; }
                    }
                }

                return _code;
            }
        }


        public CodePreviewWindow(ViewModelUnitDesigner unitDesigner)
            : base(unitDesigner)
        {
        }
    }
}
