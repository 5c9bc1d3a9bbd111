/*
 * Pairs a required model object with optional lists of controllers and feature controllers. Every
 * constructor throws on a null model and builds its lists by dropping null entries and any entry
 * that is the model itself. Feature controllers also drop entries already among the controllers,
 * so the two lists do not share entries. The lists are arrays and cannot be added to after
 * construction. InheritFilter combines the model's own type descriptor filter, when the model
 * implements ITypeDescriptorFilter, with the filter of another context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;

namespace FenraNix.UI
{
    #region Factory

    public partial class UIModelContext
    {
        internal object Descriptor { get; set; }
        internal object ModelTypeInfo { get; set; }
        internal IList<object> CustomTypeDescriptorControllerInstances { get; } = new List<object>();

        internal Func<ITypeDescriptor, ITypeDescriptor> TypeDescriptorFilter { get; set; }

        public object Model { get; }
        public IList<object> Controllers { get; }
        public IList<object> FeatureControllers { get; }

        public bool OnlySpecifiedControllers { get; internal set; }

        public UIModelContext(object model)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            // The lists are arrays, so calling Add or Remove through IList throws
            // NotSupportedException.
            Controllers = Array.Empty<object>();
            FeatureControllers = Array.Empty<object>();
        }
        public UIModelContext(object model, object controller)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            // The comparison with model is by reference because both operands are typed as object.
            Controllers = controller != null && controller != model ? new[] { controller } : Array.Empty<object>();
            FeatureControllers = Array.Empty<object>();
        }
        public UIModelContext(object model, object controller, object featureController)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            Controllers = controller != null && controller != model ? new[] { controller } : Array.Empty<object>();
            // A feature controller that is the same reference as the model or the controller is
            // dropped, leaving an empty list.
            FeatureControllers = featureController != null && featureController != model && featureController != controller ? new[] { featureController } : Array.Empty<object>();
        }
        public UIModelContext(object model, IEnumerable<object> controllers)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            // A null sequence gives an empty list, and repeated entries inside the sequence are
            // kept.
            Controllers = controllers?.Where(x => x != null && x != model).ToArray() ?? Array.Empty<object>();
            FeatureControllers = Array.Empty<object>();
        }
        public UIModelContext(object model, IEnumerable<object> controllers, IEnumerable<object> featureControllers)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            Controllers = controllers?.Where(x => x != null && x != model).ToArray() ?? Array.Empty<object>();
            // Contains uses Equals, whereas the model check compares references. For example, with
            // model M, controllers [C, null, M] and feature controllers [C, F, M], the result is
            // Controllers [C] and FeatureControllers [F].
            FeatureControllers = featureControllers?.Where(x => x != null && x != model && !Controllers.Contains(x)).ToArray() ?? Array.Empty<object>();
        }

        /// <summary>
        /// The model's own filter runs first, and its output is passed to the inherited filter. If
        /// the model has no filter, this context takes the view context's filter as it is, which
        /// may be null.
        /// </summary>
        internal void InheritFilter(UIModelContext viewContext)
        {
            if (Model is ITypeDescriptorFilter me)
            {
                if (viewContext.TypeDescriptorFilter is { } filter)
                {
                    TypeDescriptorFilter = x =>
                    {
                        x = me.Filter(x);
                        x = filter(x);
                        return x;
                    };
                }
                else
                    TypeDescriptorFilter = me.Filter;
            }
            else
                TypeDescriptorFilter = viewContext.TypeDescriptorFilter;
        }
    }

    #endregion

    #region Others

    public partial class UIModelContext
    {
        /// <summary>
        /// The counts are taken from the lists after filtering, so dropped nulls and model entries
        /// are not counted.
        /// </summary>
        public override string ToString() => $"Model: {Model.GetType().Name}, Controllers: {Controllers.Count}, Feature Controllers: {FeatureControllers.Count}";
    }

    #endregion
}
