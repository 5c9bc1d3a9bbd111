using System.Collections;
using System.Threading.Tasks;

namespace FenraNix.UI.Components;

/// <summary>A data source whose list of items is loaded asynchronously.</summary>
public interface IDataSourceWithAsyncGetList
{
    Task<IList> GetListAsync();
}
