// Stand-in for Prism's DelegateCommand (Prism.Commands); not the real library.
using System;
using System.Linq.Expressions;

namespace Prism.Commands
{
    /// <summary>
    /// Command without a parameter that calls an action, and a can-execute function if given.
    /// </summary>
    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        /// <summary>
        /// A command that can always run.
        /// </summary>
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        /// <summary>
        /// A command that can run while canExecuteMethod returns true.
        /// </summary>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>
        /// Runs the action.
        /// </summary>
        public void Execute()
        {
            _executeMethod();
        }

        /// <summary>
        /// Raises CanExecuteChanged when the named property changes; returns this command.
        /// </summary>
        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        /// <summary>
        /// Runs the action; the parameter is not used.
        /// </summary>
        protected override void InvokeExecute(object parameter)
        {
            _executeMethod();
        }

        /// <summary>
        /// Asks the can-execute function; the parameter is not used.
        /// </summary>
        protected override bool InvokeCanExecute(object parameter)
        {
            return _canExecuteMethod();
        }
    }
}
