/*
 * Shows an editable code text as an HTML page inside a web component and keeps the text in step in
 * both directions. Setting Value, ReadOnly or CodeSyntax rebuilds the page source through Render.
 * Typing in the page calls the ScriptBridge's SetValue, which stores the text through OnTextEdited
 * and raises ValueChanged without rebuilding the page. The constructor sets the bridge as the
 * component's script object and hands the component to the web adapter before the first Render.
 */
using System;
using System.Net;
using FenraNix.UI.Components;
using FenraNix.UI.Controls.Editors;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// A code editor made of a web view: a monospace text area page whose script object reports the edited text back.
    /// </summary>
    internal class CodeAreaEditWebControl : ICodeAreaEditControl
    {
        /// <summary>
        /// Holds the generated page in Source; the web adapter given to the constructor hosts it.
        /// </summary>
        private readonly WebComponent _component = new WebComponent();
        private string _value;
        private bool _readOnly;
        private string _codeSyntax;

        public event EventHandler ValueChanged;

        private IControl Content { get; }
        private BindingWebComponentControl WebAdapter { get; }

        public IControlVisualController VisualController => Content.VisualController;

        public string Value
        {
            get => _value;
            set
            {
                // An unchanged text returns early, so no page rebuild happens for it.
                if (_value == value)
                    return;

                _value = value;
                Render();
            }
        }
        object IEditControl.Value
        {
            get => Value;
            // Any object is stored as its ToString text; null stays null, and Render shows null as
            // an empty text area.
            set => Value = value?.ToString();
        }
        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                Render();
            }
        }
        public string CodeSyntax
        {
            get => _codeSyntax;
            set
            {
                _codeSyntax = value;
                Render();
            }
        }
        public int MaximumLength { get; set; }
        public int MinimumHeightLines { get; set; }
        public int MaximumHeightLines { get; set; }
        public string Placeholder { get; set; }

        public CodeAreaEditWebControl(IControl content, BindingWebComponentControl webAdapter)
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
            WebAdapter = webAdapter ?? throw new ArgumentNullException(nameof(webAdapter));
            // The bridge is set before the adapter receives the component and before the first
            // page is rendered.
            _component.ScriptObject = new ScriptBridge(this);
            WebAdapter.Component = _component;
            Render();
        }

        private void Render()
        {
            // The text, syntax and placeholder are HTML-encoded so they appear literally in the
            // page; e.g. "a<b" is written as "a&lt;b".
            var text = WebUtility.HtmlEncode(_value ?? string.Empty);
            // The maxlength attribute is added only when MaximumLength is positive; zero or a
            // negative value leaves the page's text length unlimited.
            var maxLength = MaximumLength > 0 ? " maxlength=\"" + MaximumLength + "\"" : "";
            var placeholder = string.IsNullOrEmpty(Placeholder) ? "" : " placeholder=\"" + WebUtility.HtmlEncode(Placeholder) + "\"";
            // On every edit, oninput passes the whole text to window.external.SetValue when it
            // exists, which reaches ScriptBridge.SetValue.
            _component.Source =
                "<html><head><meta charset=\"utf-8\"><style>html,body,textarea{margin:0;width:100%;height:100%;box-sizing:border-box;}" +
                "textarea{font-family:monospace;white-space:pre;resize:none;}</style></head><body>" +
                "<textarea spellcheck=\"false\" data-syntax=\"" + WebUtility.HtmlEncode(_codeSyntax ?? "") + "\"" + maxLength + placeholder + (_readOnly ? " readonly" : "") +
                " oninput=\"if(window.external&&window.external.SetValue)window.external.SetValue(this.value)\">" + text + "</textarea></body></html>";
        }

        private void OnTextEdited(string value)
        {
            // Edits while read-only are ignored, and an unchanged text raises nothing; Render is
            // not called, so the page keeps its current state.
            if (_readOnly || _value == value)
                return;

            _value = value;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The object the page's script calls when the text changes.
        /// </summary>
        public sealed class ScriptBridge
        {
            private readonly CodeAreaEditWebControl _owner;

            internal ScriptBridge(CodeAreaEditWebControl owner) => _owner = owner;

            /// <summary>
            /// Called from the page's script and forwarded to the owning control.
            /// </summary>
            public void SetValue(string value) => _owner.OnTextEdited(value);
        }
    }
}
