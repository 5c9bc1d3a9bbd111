using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Descriptors
{
    /// <summary>
    /// What a view is built from: the model's descriptor, its controllers (the model first) and the default feature controller types.
    /// </summary>
    public class UIContextDescriptor
    {
        public UIModelDescriptor Model { get; }
        public IList<UIControllerDescriptor> Controllers { get; }
        public IList<Type> DefaultFeatureControllerTypes { get; }
        /// <summary>The commands registered in code by the model or a controller (ICustomUICommandManagerProvider), by its type.</summary>
        public IDictionary<Type, ELMEVEX.UI.IUICommandManager> CommandManagers { get; } = new Dictionary<Type, ELMEVEX.UI.IUICommandManager>();
        /// <summary>The model when it builds its own view (IUICustomModelViewProvider).</summary>
        public IUICustomModelViewProvider CustomViewProvider { get; set; }

        public UIContextDescriptor(ITypeDescriptor model, IEnumerable<ITypeDescriptor> controllers, IList<Type> defaultFeatureControllerTypes)
        {
            Model = new UIModelDescriptor(model ?? throw new ArgumentNullException(nameof(model)));

            var list = new List<UIControllerDescriptor> { Model };
            if (controllers != null)
                list.AddRange(controllers.Where(x => x != null && x != model).Select(x => new UIModelDescriptor(x)));
            Controllers = list.AsReadOnly();

            DefaultFeatureControllerTypes = defaultFeatureControllerTypes ?? Array.Empty<Type>();
        }

        /// <summary>
        /// A view built for this context can show the other one: same model type, same controller types.
        /// </summary>
        public bool IsCompatibleWith(UIContextDescriptor other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // A view or commands built by the model instance fit that instance only
            if (CustomViewProvider != null || other.CustomViewProvider != null || CommandManagers.Count > 0 || other.CommandManagers.Count > 0)
                return false;
            if (Model.Model != other.Model.Model || Controllers.Count != other.Controllers.Count)
                return false;

            for (var i = 0; i < Controllers.Count; i++)
            {
                if (Controllers[i].Model != other.Controllers[i].Model)
                    return false;
            }

            return DefaultFeatureControllerTypes.SequenceEqual(other.DefaultFeatureControllerTypes);
        }

        public override string ToString() => "Context: " + Model.ModelType.Name + ", Controllers: " + Controllers.Count;
    }
}
