/*
 * Stores the commands in a private list that callers see only through a read-only view.
 */
namespace ELMEVEX.UI
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The commands registered for a model type, in the order they were registered; a command stands once.
    /// </summary>
    public class UICommandManager : IUICommandManager
    {
        private readonly List<IUICommand> m_commands = new List<IUICommand>();

        public object Controller { get; }
        public Type ModelType { get; }
        /// <summary>
        /// Each read creates a new read-only wrapper, which shows later registrations but cannot be
        /// changed through.
        /// </summary>
        public IList<IUICommand> Commands => m_commands.AsReadOnly();

        /// <summary>
        /// Controller and ModelType stay null.
        /// </summary>
        public UICommandManager()
        {
        }
        public UICommandManager(object controller, Type modelType)
        {
            Controller = controller;
            ModelType = modelType;
        }

        public void RegisterCommand(IUICommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // Contains compares with Equals, so a command equal to one already stored is skipped.
            if (!m_commands.Contains(command))
                m_commands.Add(command);
        }
        /// <summary>
        /// Not part of IUICommandManager; removing a command that is not present does nothing.
        /// </summary>
        public void RemoveCommand(IUICommand command)
        {
            m_commands.Remove(command);
        }
    }
}
