namespace ELMEVEX.UI
{
    /// <summary>
    /// An action with a parameter that tells whether it can run.
    /// </summary>
    public interface ILogicAction
    {
        bool CanExecute(object parameter);

        void Execute(object parameter);
    }
}
