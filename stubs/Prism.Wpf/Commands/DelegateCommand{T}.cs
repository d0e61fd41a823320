// Stand-in for Prism's DelegateCommand<T> (Prism.Commands); not the real library.
using System;

namespace Prism.Commands
{
    /// <summary>
    /// Command with a parameter of type T that calls an action, and a can-execute function if given.
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        /// <summary>
        /// A command that can always run.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        /// <summary>
        /// A command that can run while canExecuteMethod returns true for the parameter.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>
        /// Runs the action with the parameter as T (null as default(T)).
        /// </summary>
        protected override void InvokeExecute(object parameter)
        {
            _executeMethod(parameter == null ? default(T) : (T)parameter);
        }

        /// <summary>
        /// Asks the can-execute function with the parameter as T (null as default(T)).
        /// </summary>
        protected override bool InvokeCanExecute(object parameter)
        {
            return _canExecuteMethod(parameter == null ? default(T) : (T)parameter);
        }
    }
}
