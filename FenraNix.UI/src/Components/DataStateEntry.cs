/*
 * Holds one severity-tagged message, optionally with the exception it came from and a help link
 * object. Entries built from an exception are always of type Error and take the exception's
 * Message.
 */
using System;

namespace FenraNix.UI.Components
{
    public class DataStateEntry
    {
        public DataStateType Type { get; }
        public string Message { get; }
        public Exception Exception { get; }
        public object HelpLink { get; }

        /// <summary>
        /// Neither type nor message is validated here.
        /// </summary>
        public DataStateEntry(DataStateType type, string message)
        {
            Type = type;
            Message = message;
        }
        public DataStateEntry(DataStateType type, string message, object helpLink) : this(type, message)
        {
            HelpLink = helpLink;
        }

        public DataStateEntry(Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            Type = DataStateType.Error;
            Message = exception.Message;
            Exception = exception;
        }
        public DataStateEntry(Exception exception, object helpLink) : this(exception)
        {
            HelpLink = helpLink;
        }

        public override string ToString() => $"{Type}: {Message}";
    }
}
