/*
 * A list of DesignViewModel items that describes the shape of its items to UI data binding through
 * the shared data context's type descriptor and property descriptors. This works even when the
 * list is empty. Callers using the async list interface first wait for PrepareTask, when one is
 * set, and then receive this same list.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;

namespace FenraNix.UI.Design
{
    internal sealed class DesignViewModelCollection : List<DesignViewModel>, ICustomItemTypeDescriptorProvider, ITypedList, IDataSourceWithAsyncGetList
    {
        private readonly DesignViewModelDataContext _context;

        internal Task PrepareTask { get; set; }

        public DesignViewModelCollection(DesignViewModelDataContext context)
        {
            _context = context ?? throw new System.ArgumentNullException(nameof(context));
        }


        async Task<IList> IDataSourceWithAsyncGetList.GetListAsync()
        {
            if (PrepareTask != null)
                await PrepareTask.ConfigureAwait(false);

            return this;
        }


        ITypeDescriptor ICustomItemTypeDescriptorProvider.CreateItemTypeDescriptor() => _context.TypeDescriptor;
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors) => _context.PropertyDescriptorCollection;
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) => _context.TypeDescriptor.Name;
    }
}
