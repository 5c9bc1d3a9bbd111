using System.Threading.Tasks;

namespace FenraNix.UI.Components;

/// <summary>A list that loads its items (all, or a range when a list shows them) before they are read.</summary>
public interface IDataSourceWithPrepareAsync
{
    Task PrepareAsync();
    Task PrepareAsync(int index, int count);
}
