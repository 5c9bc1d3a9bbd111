namespace ELMEVEX.UI
{
    /// <summary>
    /// A controller told when the window of its model is accepted (OK/apply) and when it closes.
    /// </summary>
    public interface IDynamicController
    {
        void OnAccept(object model);
        void OnClosing(object model);
    }
}
