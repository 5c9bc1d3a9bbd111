/*
 * Builds a read-only string property from macro text whose {expression} placeholders are compiled
 * to delegates and filled in with string.Format. The getter from UseCacheWithArguments formats the
 * string again only when a placeholder value changes. In markup mode, square brackets in argument
 * values are doubled before formatting.
 */
using System;
using System.Linq;

namespace FenraNix.UI.Design.Sources
{
    class FormattedStringSource : DesignPropertySource
    {
        private readonly bool _markup;

        public override bool IsReadOnly => true;

        public FormattedStringSource(bool markup) => _markup = markup;

        public override bool CreateAccessors(IDesignPropertyAccessorBuilderContext context)
        {
            // Empty text yields a null result, not an empty string.
            if (string.IsNullOrEmpty(context.Expression))
            {
                context.Getter = _ => null;
                return true;
            }

            var expression = ParseMacroExpression(context, context.Expression);
            if (!expression.HasValue)
                return false;

            var (format, arguments) = expression.Value;
            // For example, "Total: {Count}" becomes "Total: {0}", and with Count equal to 5 the
            // getter returns "Total: 5".
            context.Getter = UseCacheWithArguments(context, arguments, (c, args) => Format(format, args));
            return true;
        }
        public override object CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode)
        {
            return editorMode ? new FullSourceDesignerViewModel(context) : new SourceDesignerViewModel(context);
        }

        private string Format(string format, object[] arguments) => string.Format(format, arguments.Select(PrepareArgument).ToArray());
        /// <summary>
        /// Null arguments become empty strings. With markup on, "a[b]" becomes "a[[b]]"; literal
        /// text in the format itself is not escaped.
        /// </summary>
        private object PrepareArgument(object argument)
        {
            if (_markup && argument != null)
            {
                return argument.ToString()
                    .Replace("[", "[[")
                    .Replace("]", "]]");

            }

            return argument ?? string.Empty;
        }

        private class SourceDesignerViewModel
        {
            private IDesignPropertySourceBuilderContext Context { get; }

            [Annotations.UILayout(55)]
            [Annotations.UILabel(false)]
            [Annotations.UIString(Annotations.UIStringType.Small, MaximumLength = 1024 * 100)]
            public virtual string Text
            {
                get => Context.Expression;
                set => Context.Expression = value;
            }

            public SourceDesignerViewModel(IDesignPropertySourceBuilderContext context) => Context = context;
        }
        /// <summary>
        /// Editor mode swaps the small text box for a code editor. Both edit the same
        /// Context.Expression with MaximumLength 102400.
        /// </summary>
        private class FullSourceDesignerViewModel : SourceDesignerViewModel
        {
            [Annotations.UILayout(68, RowSizeMode = SizeMode.Fill)]
            [Annotations.UILabel(false)]
            [Annotations.UIControlSetting("ShowBorder", false)]
            [Annotations.UIString(Annotations.UIStringType.CodeEditor, CodeSyntax = "sql", MaximumLength = 1024 * 100)]
            public override string Text
            {
                get => base.Text;
                set => base.Text = value;
            }

            public FullSourceDesignerViewModel(IDesignPropertySourceBuilderContext context) : base(context) { }
        }
    }
}
