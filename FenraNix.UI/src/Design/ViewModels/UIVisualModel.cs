/*
 * Abstract root of every visual model: size, alignment, style, class and read/write access, plus
 * the Accept hook that visitors use for double dispatch.
 */
using System.Linq;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Utils;

namespace FenraNix.UI.Design.ViewModels
{
    public abstract class UIVisualModel
    {
        // Properties

        private bool _autoSize = true;
        /// <summary>
        /// A model counts as auto-sized only if its own flag is set and, when it is a tree, no
        /// child reports false; this recurses through nested trees. For example, a page whose flag
        /// is true but which has one child with the flag false yields false.
        /// </summary>
        public virtual bool AutoSize { get => _autoSize ? this is IUIVisualModelTree mt ? mt.GetChildren().Any(x => !x.AutoSize) == false : true : false; set => _autoSize = value; }
        public virtual double Height { get; set; } = -1d;
        public UILayoutAlignmentOption? HorizontalOptions { get; set; }
        public UILayoutAlignmentOption? VerticalOptions { get; set; }

        public UIElementStyle Style { get; set; }

        internal ClassAttributeValue Class { get; set; }

        public UIElementAccess ReadAccess { get; set; }
        public UIElementAccess WriteAccess { get; set; }

        // Accept

        [System.Diagnostics.DebuggerStepThrough]
        protected internal abstract object Accept(IUIViewModelVisitor visitor);
    }
}
