// Stand-in for Prism's DelegateCommandBase (Prism.Commands); not the real library.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Command that calls delegates and tells when its can-execute state may have changed.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _synchronizationContext;

        /// <summary>
        /// Remembers the thread context the command was made on, where CanExecuteChanged is raised.
        /// </summary>
        protected DelegateCommandBase()
        {
            _synchronizationContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// Raised when CanExecute may answer differently.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises CanExecuteChanged, on the context the command was made on.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
            {
                return;
            }
            if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
            {
                _synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            }
            else
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises CanExecuteChanged whenever the property the expression names changes on its owner.
        /// </summary>
        protected void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
        {
            var member = propertyExpression.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property, as in () => Property.", nameof(propertyExpression));
            }
            var owner = member.Expression == null
                ? null
                : Expression.Lambda(member.Expression).Compile().DynamicInvoke() as INotifyPropertyChanged;
            if (owner == null)
            {
                throw new ArgumentException("The property's owner does not implement INotifyPropertyChanged.", nameof(propertyExpression));
            }
            var name = member.Member.Name;
            owner.PropertyChanged += (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                {
                    RaiseCanExecuteChanged();
                }
            };
        }

        /// <summary>
        /// Runs the command with the given parameter.
        /// </summary>
        protected abstract void InvokeExecute(object parameter);

        /// <summary>
        /// Whether the command can run with the given parameter.
        /// </summary>
        protected abstract bool InvokeCanExecute(object parameter);

        void ICommand.Execute(object parameter)
        {
            InvokeExecute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return InvokeCanExecute(parameter);
        }
    }
}
