namespace ELMEVEX.UI
{
    /// <summary>
    /// Describes a reason for some element being unavailable.
    /// </summary>
    public class UICommandUnavailableReason : IUICommandUnavailableReason
    {
        /// <summary>
        /// Gets the reason that the command cannot be executed.
        /// </summary>
        public string Reason { get; }

        /// <summary>
        /// Gets the known possible solution for resolving the problem such that the command can be executed; or null if unknown.
        /// </summary>
        public string Solution { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UICommandUnavailableReason"/> class.
        /// </summary>
        public UICommandUnavailableReason(string reason, string solution)
        {
            Reason = reason;
            Solution = solution;
        }
    }
}
