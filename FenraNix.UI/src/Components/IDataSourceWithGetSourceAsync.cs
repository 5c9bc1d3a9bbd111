using System.Threading.Tasks;

namespace FenraNix.UI.Components;

/// <summary>A data source that hands over the real source (a list or a list source) asynchronously.</summary>
public interface IDataSourceWithGetSourceAsync
{
    Task<object> GetSourceAsync();
}
