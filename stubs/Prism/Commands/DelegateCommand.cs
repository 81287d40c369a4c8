/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. DelegateCommand and
 * DelegateCommand<T> are ICommand implementations that call the delegates given to their
 * constructors. RaiseCanExecuteChanged raises CanExecuteChanged on the SynchronizationContext of
 * the thread that created the command, so WPF controls are updated on their own thread.
 */
using System;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Shared CanExecuteChanged handling of the delegate commands.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Tells bound controls to ask CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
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

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecuteCore(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            ExecuteCore(parameter);
        }

        protected abstract bool CanExecuteCore(object parameter);

        protected abstract void ExecuteCore(object parameter);
    }

    /// <summary>
    /// A command without a parameter.
    /// </summary>
    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute()
        {
            _executeMethod();
        }

        public bool CanExecute()
        {
            return _canExecuteMethod();
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return CanExecute();
        }

        protected override void ExecuteCore(object parameter)
        {
            Execute();
        }
    }

    /// <summary>
    /// A command whose parameter is cast to T; a null parameter becomes default(T), so a
    /// value-type T gets its zero value.
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute(T parameter)
        {
            _executeMethod(parameter);
        }

        public bool CanExecute(T parameter)
        {
            return _canExecuteMethod(parameter);
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return CanExecute(ConvertParameter(parameter));
        }

        protected override void ExecuteCore(object parameter)
        {
            Execute(ConvertParameter(parameter));
        }

        private static T ConvertParameter(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
