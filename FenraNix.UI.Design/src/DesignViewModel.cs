/*
 * Public runtime wrapper around a DesignViewModelData. The indexer reads and writes properties by
 * name through that data object. Refresh can swap the source model and then refreshes the
 * top-level data context. The UIPrepare hook routes preparation into Data.PrepareAsync. UI binding
 * gets its type information from the data context's type descriptor, and ToString uses the view
 * definition's caption.
 */
using System;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    [UIPrepare(OnPrepare = nameof(OnPrepareAsync))]
    public sealed class DesignViewModel : ICustomTypeDescriptorProvider
    {
        // Properties

        internal DesignViewModelData Data { get; }


        // Indexers

        public object this[string propertyName]
        {
            get => Data.GetValue(propertyName);
            set => Data.SetValue(propertyName, value);
        }


        // Create

        public DesignViewModel(DesignViewModelUnitDefinition unit, DesignViewModelSource source)
            : this(unit ?? throw new ArgumentNullException(nameof(unit)), unit.Models[0], source)
        {
        }

        /// <summary>
        /// unit and source are checked for null here; model is passed on unchecked.
        /// </summary>
        internal DesignViewModel(DesignViewModelUnitDefinition unit, DesignViewModelDefinition model, DesignViewModelSource source)
        {
            if (unit is null)
                throw new ArgumentNullException(nameof(unit));
            if (source is null)
                throw new ArgumentNullException(nameof(source));
                
            var dataContext = new DesignViewModelDataContext(unit, model, source, null);
            Data = new DesignViewModelData(dataContext);
        }

        internal DesignViewModel(DesignViewModelData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }


        // Refresh

        public void Refresh()
            => Refresh(null);

        /// <summary>
        /// A null newModel keeps the current source model, so the call only refreshes.
        /// </summary>
        public void Refresh(object newModel)
        {
            if (newModel != null)
                Data.Context.Source.Model = newModel;

            Data.Context.TopContext.Refresh();
        }


        // Base

        private Task OnPrepareAsync()
            => Data.PrepareAsync();


        // Object overrides

        public override string ToString()
            => Data.Context.ViewDefinition.Caption.Invoke(Data);


        // ICustomTypeDescriptorProvider

        ITypeDescriptor ICustomTypeDescriptorProvider.GetTypeDescriptor()
            => Data.Context.TypeDescriptor;
    }
}
