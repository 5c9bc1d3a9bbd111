/*
 * Holds the data a design view model context reads: the model, its context object, a string-keyed
 * dictionary and a state container. Both dictionaries are created empty on first read and reject
 * null assignment. The model's type descriptor is cached and dropped whenever a different model
 * instance is assigned.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design
{
    public class DesignViewModelSource
    {
        private object _model;
        private IDictionary<string, object> _dictionary;
        private IDictionary<string, object> _stateContainer;
        private ITypeDescriptor _modelTypeDescriptor;

        public object Model
        {
            get => _model;
            set
            {
                // Reference comparison, so assigning the same instance again keeps the cached
                // descriptor.
                if (_model == value)
                    return;

                _model = value;
                _modelTypeDescriptor = null;
            }
        }
        public object ModelContext { get; set; }
        public IDictionary<string, object> Dictionary
        {
            get => _dictionary ?? (_dictionary = new Dictionary<string, object>());
            set => _dictionary = value ?? throw new ArgumentNullException(nameof(value));
        }
        public IDictionary<string, object> StateContainer
        {
            get => _stateContainer ?? (_stateContainer = new Dictionary<string, object>());
            set => _stateContainer = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// Stays null while no model is set; otherwise it is built from the model object once and
        /// reused until Model changes.
        /// </summary>
        internal ITypeDescriptor ModelTypeDescriptor => _modelTypeDescriptor ?? (_modelTypeDescriptor = Model != null ? TypeDescriptorProvider.Default.CreateFromObject(Model) : null);
        internal Type ModelType => Model?.GetType();
        internal Type ModelContextType => ModelContext?.GetType();

        public IList<Type> IncludedExpressionTypes { get; } = new List<Type>();
    }
}
