/*
 * Combines two command results into one ordered list and flattens any chain passed in, so a chain
 * never contains a chain. Create is the only way to build one, and it rejects null on either side.
 */
using System;
using System.Collections.Generic;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public class UICommandChain : IUICommandResult
    {
        public IList<IUICommandResult> Commands { get; } = [];

        private UICommandChain()
        {
        }

        public static UICommandChain Create(IUICommandResult action, IUICommandResult next)
        {
            if (action is null)
                throw new ArgumentNullException(nameof(action));
            if (next is null)
                throw new ArgumentNullException(nameof(next));

            var result = new UICommandChain();

            // Example: Create(Create(a, b), c) yields [a, b, c] rather than a chain that holds a
            // chain.
            if (action is UICommandChain uccAction)
                result.Commands.AddRange(uccAction.Commands);
            else
                result.Commands.Add(action);

            if (next is UICommandChain uccNext)
                result.Commands.AddRange(uccNext.Commands);
            else
                result.Commands.Add(next);

            return result;
        }
    }
}
