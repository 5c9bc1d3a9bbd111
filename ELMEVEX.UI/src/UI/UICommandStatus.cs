using ELMEVEX.Utils;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Provides predefined command statuses.
    /// </summary>
    public static class UICommandStatus
    {
        #region Predefined Statuses

        /// <summary>
        /// The command status with available = true, and visible = true.
        /// </summary>
        public static readonly IUICommandStatus AvailableStatus = new CommandAvailableStatus();

        /// <summary>
        /// The command status with available = true, and visible = false.
        /// </summary>
        public static readonly IUICommandStatus AvailableHiddenStatus = new CommandAvailableHiddenStatus();

        /// <summary>
        /// The command status with available = false, and visible = true.
        /// </summary>
        public static readonly IUICommandStatus UnavailableStatus = new CommandUnavailableStatus();

        /// <summary>
        /// The command status with available = false, and visible = false.
        /// </summary>
        public static readonly IUICommandStatus UnavailableHiddenStatus = new CommandUnavailableHiddenStatus();

        #endregion

        #region Static Methods

        /// <summary>
        /// Creates a status with given availability and that is always visible.
        /// </summary>
        /// <param name="available">The value for the <see cref="IUICommandStatus.Available"/> property of the new status.</param>
        public static IUICommandStatus CreateStatus(bool available)
        {
            return available ? AvailableStatus : UnavailableStatus;
        }

        /// <summary>
        /// Creates a status with given visibility and availability.
        /// </summary>
        /// <param name="available">The value for the <see cref="IUICommandStatus.Available"/> property of the new status.</param>
        /// <param name="visible">The value for the <see cref="IUICommandStatus.Visible"/> property of the new status.</param>
        public static IUICommandStatus CreateStatus(bool available, bool visible)
        {
            if (available)
            {
                return visible ? AvailableStatus : AvailableHiddenStatus;
            }
            return visible ? UnavailableStatus : UnavailableHiddenStatus;
        }

        /// <summary>
        /// Creates a status so that <see cref="IUICommandStatus.Available"/> and <see cref="IUICommandStatus.Visible"/> are equal to <paramref name="availableAndVisible"/>, i.e. both true or both false.
        /// </summary>
        /// <param name="availableAndVisible"><c>true</c> to create a status with both available and visible being true. <c>false</c> for both available and visible being false.</param>
        public static IUICommandStatus CreateAbsoluteStatus(bool availableAndVisible)
        {
            return availableAndVisible ? AvailableStatus : UnavailableHiddenStatus;
        }

        /// <summary>
        /// Creates a status that is available and visible, and that holds an <see cref="IUICommandStatus.ExecutePromptMessage"/> that should be shown to the user before executing, e.g. in a dialog box asking for confirmation.
        /// </summary>
        /// <param name="executePromptMessage">The message to ask to confirm.</param>
        public static IUICommandStatus CreatePromptStatus(string executePromptMessage)
        {
            Guard.ArgumentNotNullOrEmpty(executePromptMessage, nameof(executePromptMessage));
            return new CommandPromptStatus(executePromptMessage);
        }

        /// <summary>
        /// Creates a status that is unavailable but visible, and that holds a reason for the unavailability ((<see cref="IUICommandUnavailableReason.Reason"/>)).
        /// </summary>
        /// <param name="reason">The <see cref="IUICommandUnavailableReason.Reason"/>.</param>
        public static IUICommandStatus CreateUnavailableStatus(string reason)
        {
            Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));

            return new CommandUnavailableStatusWithReason(reason, null);
        }

        /// <summary>
        /// Creates a status that is unavailable but visible, and that holds a reason for the unavailability ((<see cref="IUICommandUnavailableReason.Reason"/>)) and a possible solution ((<see cref="IUICommandUnavailableReason.Solution"/>)).
        /// </summary>
        /// <param name="reason">The <see cref="IUICommandUnavailableReason.Reason"/>.</param>
        /// <param name="solution">The <see cref="IUICommandUnavailableReason.Solution"/>.</param>
        public static IUICommandStatus CreateUnavailableStatus(string reason, string solution)
        {
            Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));

            return new CommandUnavailableStatusWithReason(reason, solution);
        }

        /// <summary>
        /// Creates a status that is both unavailable and hidden, and that holds a reason for the unavailability ((<see cref="IUICommandUnavailableReason.Reason"/>)).
        /// </summary>
        /// <param name="reason">The <see cref="IUICommandUnavailableReason.Reason"/>.</param>
        public static IUICommandStatus CreateUnavailableHiddenStatus(string reason)
        {
            Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));

            return new CommandUnavailableHiddenStatusWithReason(reason, null);
        }

        /// <summary>
        /// Creates a status that is both unavailable and hidden, and that holds a reason for the unavailability ((<see cref="IUICommandUnavailableReason.Reason"/>)) and a possible solution ((<see cref="IUICommandUnavailableReason.Solution"/>)).
        /// </summary>
        /// <param name="reason">The <see cref="IUICommandUnavailableReason.Reason"/>.</param>
        /// <param name="solution">The <see cref="IUICommandUnavailableReason.Solution"/>.</param>
        public static IUICommandStatus CreateUnavailableHiddenStatus(string reason, string solution)
        {
            Guard.ArgumentNotNullOrEmpty(reason, nameof(reason));

            return new CommandUnavailableHiddenStatusWithReason(reason, solution);
        }
        
        /// <summary>
        /// Gets whether this status is both <see cref="IUICommandStatus.Available"/> and <see cref="IUICommandStatus.Visible"/>. Alternatively, if <c>null</c> is given, returns true.
        /// </summary>
        internal static bool IsVisibleAndAvailable(this IUICommandStatus status)
        {
            return status == null || (status.Available && status.Visible);
        }
        #endregion

        #region Predefined status implementations: CommandAvailableStatus, CommandAvailableHiddenStatus, CommandPromptStatus, CommandUnavailableStatus, CommandUnavailableHiddenStatus, CommandUnavailableStatusWithReason, CommandUnavailableHiddenStatusWithReason

        private class CommandAvailableStatus : IUICommandStatus
        {
            public bool Available => true;

            public bool Visible => true;

            public string ExecutePromptMessage => null;

            public IUICommandUnavailableReason UnavailableReason => null;
        }

        private class CommandAvailableHiddenStatus : IUICommandStatus
        {
            public bool Available => true;

            public bool Visible => false;

            public string ExecutePromptMessage => null;

            public IUICommandUnavailableReason UnavailableReason => null;
        }

        private class CommandPromptStatus : IUICommandStatus
        {
            private readonly string _executePromptMessage;

            public bool Available => true;
            public bool Visible => true;
            public string ExecutePromptMessage => _executePromptMessage;
            public IUICommandUnavailableReason UnavailableReason => null;

            public CommandPromptStatus(string executePromptMessage)
            {
                _executePromptMessage = executePromptMessage;
            }
        }

        private class CommandUnavailableStatus : IUICommandStatus
        {
            public bool Available => false;
            public bool Visible => true;
            public string ExecutePromptMessage => null;
            public IUICommandUnavailableReason UnavailableReason => null;
        }

        private class CommandUnavailableHiddenStatus : IUICommandStatus
        {
            public bool Available => false;
            public bool Visible => false;
            public string ExecutePromptMessage => null;
            public IUICommandUnavailableReason UnavailableReason => null;
        }

        private class CommandUnavailableStatusWithReason : IUICommandStatus, IUICommandUnavailableReason
        {
            private readonly string _reason;
            private readonly string _solution;

            public bool Available => false;
            public bool Visible => true;
            public string ExecutePromptMessage => null;
            public IUICommandUnavailableReason UnavailableReason => this;
            public string Reason => _reason;
            public string Solution => _solution;

            public CommandUnavailableStatusWithReason(string reason, string solution)
            {
                _reason = reason;
                _solution = solution;
            }
        }

        private class CommandUnavailableHiddenStatusWithReason : IUICommandStatus, IUICommandUnavailableReason
        {
            private readonly string _reason;
            private readonly string _solution;

            public bool Available => false;
            public bool Visible => false;
            public string ExecutePromptMessage => null;
            public IUICommandUnavailableReason UnavailableReason => this;
            public string Reason => _reason;
            public string Solution => _solution;

            public CommandUnavailableHiddenStatusWithReason(string reason, string solution)
            {
                _reason = reason;
                _solution = solution;
            }
        }

        #endregion
    }
}
