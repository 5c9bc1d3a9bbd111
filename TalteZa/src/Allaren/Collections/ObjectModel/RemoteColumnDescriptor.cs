/*
 * Column descriptor for a remote record data type that hands its work to a
 * RemoteColumnDescriptorsCacheHelper stored in the DataSourceContext under the DataType key.
 * ReadInclude, ReadEndAsync and GetNestedColumnComponent each fetch that helper or create it on
 * first use, so descriptors with the same DataType share one helper per context.
 */
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.ComponentModel;
using Allaren.API.DTO;

namespace Allaren.Collections.ObjectModel
{
    public class RemoteColumnDescriptor : IRemoteColumnDescriptor
    {
        public TypDanychRekordu DataType { get; }

        public void PrepareContext(DataSourceContext context)
        {
        }

        public void ReadBegin(DataSourceContext context)
        {
        }

        public void ReadInclude(DataSourceContext context, object value)
        {
            var key = DataType;
            // If the context slot already holds an object of another type, the cast yields null
            // and the value is skipped. A data source that is not an IReportSource gives the
            // helper null.
            var cacheHelper = (context[key] ?? (context[key] = new RemoteColumnDescriptorsCacheHelper(DataType,context.DataSource as IReportSource))) as RemoteColumnDescriptorsCacheHelper;
            cacheHelper?.Include(value);
        }

        public async Task ReadEndAsync(DataSourceContext context)
        {
            var key = DataType;
            var cacheHelper = (context[key] ?? (context[key] = new RemoteColumnDescriptorsCacheHelper(DataType, context.DataSource as IReportSource))) as RemoteColumnDescriptorsCacheHelper;
            if (cacheHelper != null)
                await cacheHelper.ReadEndAsync();
        }


        public object GetNestedColumnComponent(DataSourceContext context, object value)
        {
            var key = DataType;
            var cacheHelper = (context[key] ?? (context[key] = new RemoteColumnDescriptorsCacheHelper(DataType, context.DataSource as IReportSource))) as RemoteColumnDescriptorsCacheHelper;
            return cacheHelper?.GetNestedColumnComponent(value);
        }

        public RemoteColumnDescriptor(TypDanychRekordu dataType)
        {
            DataType = dataType;
        }
    }
}
