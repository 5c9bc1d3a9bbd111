/*
 * Command result posing a question, made of a message and a message type.
 */
using System;

namespace FenraNix.UI
{
    public class UIQuestion : IUICommandResult
    {
        public UIMessageType Type { get; }
        public string Message { get; }
        internal bool IsYesNoCancel { get; set; }
        /// <summary>
        /// Receives the nullable answer and may return a follow-up result; only this assembly can
        /// set it.
        /// </summary>
        internal Func<bool?, IUICommandResult?>? OnResult { get; set; }

        /// <summary>
        /// Type keeps its enum default here.
        /// </summary>
        public UIQuestion(string message)
        {
            Message = message;
        }
        public UIQuestion(UIMessageType type, string message)
        {
            Type = type;
            Message = message;
        }
    }
}
