using System;

namespace FenraNix.UI.Controls
{
    public interface IControlWithDelayInit : IControl
    {
        /// <summary>
        /// Gets a informing of control initialization.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Occurs when control has been initialized
        /// </summary>
        event EventHandler Initialized;
    }
}
