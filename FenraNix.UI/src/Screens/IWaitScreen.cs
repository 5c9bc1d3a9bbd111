namespace FenraNix.UI.Screens
{
    /// <summary>
    /// A busy screen shown over a control while a short background action runs.
    /// </summary>
    public interface IWaitScreen
    {
        /// <summary>
        /// The platform control the screen covers (null: the whole application).
        /// </summary>
        object Target { get; set; }

        void Show();
        void Close();
    }
}
