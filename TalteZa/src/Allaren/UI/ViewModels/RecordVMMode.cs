namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// How a <see cref="RecordVM{T}"/> shows its pages: as a dialog or as a workspace (tabs).
    /// </summary>
    public enum RecordVMMode
    {
        Dialog = 0,
        Workspace = 1,
    }
}
