/*
 * Adapts a typed execute callback and an optional can-execute predicate to the untyped
 * ILogicAction by casting the object parameter to T.
 */
using System;
using JetBrains.Annotations;
using ELMEVEX.Utils;

namespace ELMEVEX.UI
{
    public class LogicDelegateAction<T> : ILogicAction
    {
        [CanBeNull]
        private readonly Func<T, bool> m_canExecute;

        [NotNull]
        private readonly Action<T> m_execute;

        public LogicDelegateAction([NotNull] Action<T> execute, Func<T, bool> canExecute = null)
        {
            Guard.ArgumentNotNull(execute, nameof(execute));
            m_canExecute = canExecute;
            m_execute = execute;
        }

        public virtual bool CanExecute(T parameter)
        {
            // With no predicate, the action is always executable.
            if (m_canExecute == null)
                return true;
            return m_canExecute(parameter);
        }

        public virtual void Execute(T parameter)
        {
            m_execute(parameter);
        }

        bool ILogicAction.CanExecute(object parameter)
        {
            // The cast throws InvalidCastException when the parameter is not a T, and
            // NullReferenceException when it is null and T is a value type.
            return CanExecute((T)parameter);
        }

        void ILogicAction.Execute(object parameter)
        {
            Execute((T)parameter);
        }
    }
}
