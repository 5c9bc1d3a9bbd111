/*
 * Command result asking for a file to be chosen, with optional title, filter and location, and an
 * action that turns the chosen source into a follow-up result.
 */
using System;
using System.Threading.Tasks;

namespace FenraNix.UI
{
    public class UIFileSelectRequest : IUICommandResult
    {
        public string? Title { get; set; }
        public string? Filter { get; set; }
        public string? Location { get; set; }
        public Func<UIFileSource, Task<IUICommandResult>> Action { get; }

        public UIFileSelectRequest(Func<UIFileSource, IUICommandResult> action)
        {
            if (action is null)
                throw new ArgumentNullException(nameof(action));

            // The synchronous action is wrapped so that Action is always awaitable. An exception
            // from it is thrown on invocation rather than stored in the task.
            Action = x => Task.FromResult(action(x));
        }
        public UIFileSelectRequest(Func<UIFileSource, Task<IUICommandResult>> action)
        {
            Action = action ?? throw new ArgumentNullException(nameof(action));
        }
    }
}
