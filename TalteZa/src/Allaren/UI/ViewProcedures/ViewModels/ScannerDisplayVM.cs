/*
 * Display item that also carries a scanner identifier, passing its key and display name on to
 * DisplayVM.
 */
using Allaren.UI.ViewModels;


namespace Allaren.UI.ViewProcedures.ViewModels;

public class ScannerDisplayVM: DisplayVM
{
    #region Properties

    public string Identifier { get; }

    #endregion

    #region ClassLifeCycle

    public ScannerDisplayVM(object key, string displayName, string identifier) : base(key, displayName)
    {
        Identifier = identifier;
    }

    #endregion
}
