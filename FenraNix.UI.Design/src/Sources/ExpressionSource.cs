/*
 * Computes a read-only property from a C# expression compiled by CreateExpressionDelegate. The
 * one-time variant wraps the compiled getter with UseCache, so the expression runs once per data
 * cache; otherwise it runs on every read. The designer edits the expression in a small text field,
 * or in a C# code editor when in editor mode.
 */
using System;

namespace FenraNix.UI.Design.Sources
{
    class ExpressionSource : DesignPropertySource
    {
        private readonly bool _oneTime;

        public override bool IsReadOnly => true;

        public ExpressionSource(bool oneTime) => _oneTime = oneTime;

        public override bool CreateAccessors(IDesignPropertyAccessorBuilderContext context)
        {
            // An empty expression is valid and yields a getter that always returns null.
            if (string.IsNullOrEmpty(context.Expression))
            {
                context.Getter = _ => null;
                return true;
            }

            // Delegate
            var @delegate = CreateExpressionDelegate(context.Expression, context, context.IsAutoCastExpression);
            if (@delegate is null)
                return false;

            // Accessor
            context.Getter = @delegate;
            // The uncached getter is assigned first and is replaced here for one-time sources.
            if (_oneTime)
                context.Getter = UseCache(context, c => @delegate.Invoke(c));

            return true;
        }
        public override object CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode)
        {
            // Editor mode gets the full C# editor, which has no auto-cast switch.
            return editorMode ? new FullSourceDesignerViewModel(context) : new SourceDesignerViewModel(context);
        }

        /// <summary>
        /// Both variants read and write Context.Expression directly, so edits go straight to the
        /// builder context.
        /// </summary>
        private class SourceDesignerViewModelBase
        {
            protected IDesignPropertySourceBuilderContext Context { get; }

            [Annotations.UILayout(46)]
            [Annotations.UILabel(false)]
            [Annotations.UIString(Annotations.UIStringType.Small)]
            public virtual string Expression
            {
                get => Context.Expression;
                set => Context.Expression = value;
            }

            public SourceDesignerViewModelBase(IDesignPropertySourceBuilderContext context) => Context = context;
        }
        private class SourceDesignerViewModel : SourceDesignerViewModelBase
        {
            [System.ComponentModel.DisplayName("Auto cast expression")]
            [Annotations.UILayout(60)]
            public bool IsAutoCastExpression
            {
                get => Context.IsAutoCastExpression;
                set => Context.IsAutoCastExpression = value;
            }

            public SourceDesignerViewModel(IDesignPropertySourceBuilderContext context) : base(context) { }
        }
        private class FullSourceDesignerViewModel : SourceDesignerViewModelBase
        {
            [Annotations.UILayout(71, RowSizeMode = SizeMode.Fill)]
            [Annotations.UILabel(false)]
            [Annotations.UIControlSetting("ShowBorder", false)]
            [Annotations.UIString(Annotations.UIStringType.CodeEditor, CodeSyntax = "C#")]
            public override string Expression
            {
                get => base.Expression;
                set => base.Expression = value;
            }

            public FullSourceDesignerViewModel(IDesignPropertySourceBuilderContext context) : base(context) { }
        }
    }
}
