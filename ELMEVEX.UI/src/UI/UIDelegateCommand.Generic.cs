namespace ELMEVEX.UI
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A command that runs a delegate on the model (or controller) of type <typeparamref name="T"/> of the view it is shown in.
    /// </summary>
    public class UIDelegateCommand<T> : UIDelegateCommand
    {
        private readonly Action<T> m_execute;
        private readonly Func<T, bool> m_canExecute;

        public UIDelegateCommand(string name, string displayName, Action<T> execute, Func<T, bool> canExecute = null, IEnumerable<Attribute> attributes = null, UIActionBehavior display = UIActionBehavior.None)
            : base(name, displayName, attributes, display)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_canExecute = canExecute;
        }

        public override IUICommandStatus Status => m_canExecute == null || m_canExecute((T)GetArgument(typeof(T))) ? UICommandStatus.Available : UICommandStatus.Unavailable;

        public override void Execute()
        {
            if (!Status.Available)
                throw new InvalidOperationException("Command '" + Name + "' is unavailable.");

            m_execute((T)GetArgument(typeof(T)));
        }
    }
}
