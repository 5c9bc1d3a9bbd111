/*
 * Builds the runtime type description of a design-time view model from its definition. Each
 * defined property becomes a delegate descriptor that reads and writes through the view model's
 * data object. The type descriptor and the property descriptor collection are created on first
 * access and then cached. The collection wraps the descriptor's properties in proxies.
 * CreateModelContext makes child contexts that share the view unit, start with an empty source and
 * keep the creating context as their top. Their DataVersion therefore reads through that chain. A
 * getter that leaves a pending task schedules a UI refresh for when the task ends.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class DesignViewModelDataContext
    {
        /// <summary>
        /// Keyed by property name and built in the constructor with ToDictionary, so duplicate
        /// property names in the definition throw ArgumentException when the context is created.
        /// </summary>
        private readonly Dictionary<string, DesignViewModelPropertyDefinition> _propertiesMap;
        private readonly DesignViewModelDataContext _topContext;
        /// <summary>
        /// Bumped by Refresh, but it is only reported through DataVersion when this context has no
        /// top context.
        /// </summary>
        private int _dataVersion;
        private ITypeDescriptor _typeDescriptor;
        private PropertyDescriptorCollection _propertyDescriptorCollection;

        public DesignViewModelUnitDefinition ViewUnit { get; }
        public DesignViewModelDefinition ViewDefinition { get; }
        public DesignViewModelSource Source { get; }

        public IDictionary<string, object> Dictionary => Source.Dictionary;
        public object Model => Source.Model;
        public object ModelContext => Source.ModelContext;

        internal DesignViewModelDataContext TopContext => _topContext ?? this;
        /// <summary>
        /// Recurses through each top context, so a chain of nested contexts reports the outermost
        /// context's counter.
        /// </summary>
        internal int DataVersion => _topContext?.DataVersion ?? _dataVersion;

        public ITypeDescriptor TypeDescriptor => _typeDescriptor ?? (_typeDescriptor = CreateTypeDescriptor());
        public PropertyDescriptorCollection PropertyDescriptorCollection => _propertyDescriptorCollection ?? (_propertyDescriptorCollection = CreatePropertyDescriptorCollection());

        internal DesignViewModelDataContext(DesignViewModelUnitDefinition viewUnit, DesignViewModelDefinition viewDefinition, DesignViewModelSource source, DesignViewModelDataContext topContext)
        {
            ViewUnit = viewUnit ?? throw new System.ArgumentNullException(nameof(viewUnit));
            // viewDefinition is not null-checked here, yet its Properties are read below, so it
            // must be non-null.
            ViewDefinition = viewDefinition;
            Source = source;
            _topContext = topContext;

            _propertiesMap = viewDefinition.Properties.ToDictionary(x => x.Name);
        }

        internal void Refresh()
        {
            _dataVersion++;
        }

        public DesignViewModelPropertyDefinition GetProperty(string name)
        {
            // Unlike TryGetProperty, the dictionary indexer throws KeyNotFoundException for an
            // unknown name.
            return _propertiesMap[name];
        }
        public DesignViewModelPropertyDefinition TryGetProperty(string name)
        {
            return _propertiesMap.TryGetValueDefault(name);
        }

        public DesignViewModelDefinition GetModel(string name)
        {
            // First throws InvalidOperationException when no model has this name; with duplicate
            // names the first match wins.
            return ViewUnit.Models.First(x => x.Name == name);
        }
        public DesignViewModelDataContext CreateModelContext(string name)
        {
            // The child gets its own empty source, so it starts with no model and fresh
            // dictionaries.
            var src = new DesignViewModelSource();
            var modelDefinition = GetModel(name);

            return new DesignViewModelDataContext(ViewUnit, modelDefinition, src, this);
        }

        private ITypeDescriptor CreateTypeDescriptor()
        {
            var typeDescriptor = new TypeDescriptorBuilder(typeof(DesignViewModel), false);
            typeDescriptor.Attributes.AddRange(ViewDefinition.Attributes);

            // Hidden (Browsable false) property that exposes the source's state container; the
            // UIStateAttribute below names it so the type's UI state is kept there.
            var stateContainerProperty = DelegatePropertyDescriptor.Create<DesignViewModel, IDictionary<string, object>>(
                "__StateContainer",
                x => x.Data.Context.Source.StateContainer,
                null,
                new[] { new BrowsableAttribute(false) });
            typeDescriptor.Properties.Add(stateContainerProperty);
            typeDescriptor.Attributes.Add(new Annotations.UIStateAttribute(stateContainerProperty.Name, true));

            foreach (var propertyDefinition in ViewDefinition.Properties)
            {
                // Reads go through GetPropertyValue. A setter is attached only when the definition
                // is writable and has a Setter; otherwise the descriptor gets null and the
                // property cannot be written.
                var property = DelegatePropertyDescriptor.Create<DesignViewModel>(
                    propertyDefinition.Name,
                    propertyDefinition.Type,
                    c => GetPropertyValue(c, propertyDefinition),
                    !propertyDefinition.IsReadOnly && propertyDefinition.Setter != null
                        ? new System.Action<DesignViewModel, object>((c, v) => c.Data.SetValue(propertyDefinition, v))
                        : null,
                    propertyDefinition.Attributes);
                typeDescriptor.Properties.Add(property);
            }

            return typeDescriptor.Create();
        }
        private PropertyDescriptorCollection CreatePropertyDescriptorCollection()
        {
            // Each descriptor is wrapped in a proxy so the set can be handed out as a standard
            // PropertyDescriptorCollection.
            var array = TypeDescriptor
                .Properties
                .Select(x => new NativePropertyDescriptorProxy(x))
                .ToArray();
            return new PropertyDescriptorCollection(array);
        }

        private static object GetPropertyValue(DesignViewModel viewModel, DesignViewModelPropertyDefinition property)
        {
            var value = viewModel.Data.GetValue(property);

            // Reading a value may leave a pending task behind. Clearing it after scheduling the
            // refresh stops later reads from scheduling another refresh for the same task.
            var task = viewModel.Data.PendingGetterTask;
            if (task != null)
            {
                RefreshWhenTaskFinishes(viewModel, task);
                viewModel.Data.PendingGetterTask = null;
            }

            return value;
        }
        /// <summary>
        /// async void with an empty catch: if the task faults, no refresh happens and no exception
        /// leaves this method.
        /// </summary>
        private static async void RefreshWhenTaskFinishes(DesignViewModel viewModel, Task task)
        {
            try
            {
                await task;
                UIManager.Refresh(viewModel);
            }
            catch { }
        }
    }
}
