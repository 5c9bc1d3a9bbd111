namespace FenraNix.UI.Components;

/// <summary>
/// A list that loads its items on demand; LoadAll loads the ones not loaded yet.
/// </summary>
public interface ILazyList
{
    void LoadAll(bool async);
}
