/*
 * Wraps a parameterless delegate (DelegateCommand) or one taking a T (DelegateCommand<T>) as a WPF
 * ICommand, with an optional predicate that decides whether it may run. Each handler added to
 * CanExecuteChanged is kept in a private delegate field, and is also attached to
 * CommandManager.RequerySuggested unless the constructor flag turns that off. The explicit
 * ICommand members forward to the typed public ones, which bindings and code can call directly;
 * the generic class turns a null parameter into default(T) and casts anything else.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Command running a delegate. Unless automatic requery is disabled, WPF's requery asks
    /// CanExecute again; RaiseCanExecuteChanged always does.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// Never null: the constructor throws on null, so Execute calls it without a check.
        /// </summary>
        private readonly Action executeMethod;
        /// <summary>
        /// Optional; when null, CanExecute returns true for every call.
        /// </summary>
        private readonly Func<bool> canExecuteMethod;
        /// <summary>
        /// Fixed at construction, so add and remove take the same branch and a handler attached to
        /// RequerySuggested is always detached from it again.
        /// </summary>
        private readonly bool isAutomaticRequeryDisabled;
        /// <summary>
        /// Holds every subscribed handler whatever the flag says; RaiseCanExecuteChanged invokes
        /// only this delegate.
        /// </summary>
        private EventHandler canExecuteChanged;

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null, bool isAutomaticRequeryDisabled = false)
        {
            if (executeMethod == null)
                throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
            this.isAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                // CommandManager keeps only weak references to RequerySuggested handlers.
                if (!isAutomaticRequeryDisabled)
                    CommandManager.RequerySuggested += value;
                // Also kept here by strong reference so that RaiseCanExecuteChanged reaches the
                // handler directly.
                canExecuteChanged += value;
            }
            remove
            {
                if (!isAutomaticRequeryDisabled)
                    CommandManager.RequerySuggested -= value;
                canExecuteChanged -= value;
            }
        }

        public bool CanExecute()
        {
            // Short-circuits, so with no predicate nothing is called and the result is true.
            return canExecuteMethod == null || canExecuteMethod();
        }

        public void Execute()
        {
            executeMethod();
        }

        public void RaiseCanExecuteChanged()
        {
            // Copied to a local so that a handler removed between the null check and the call
            // can't leave a null delegate to invoke.
            var handler = canExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The WPF parameter is ignored; only the predicate given at construction decides.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }
    }

    /// <summary>
    /// Command running a delegate with the command parameter as T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        /// <summary>
        /// Receives the same parameter that Execute gets; null means every parameter is accepted.
        /// </summary>
        private readonly Func<T, bool> canExecuteMethod;
        private readonly bool isAutomaticRequeryDisabled;
        private EventHandler canExecuteChanged;

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null, bool isAutomaticRequeryDisabled = false)
        {
            if (executeMethod == null)
                throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
            this.isAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (!isAutomaticRequeryDisabled)
                    CommandManager.RequerySuggested += value;
                canExecuteChanged += value;
            }
            remove
            {
                if (!isAutomaticRequeryDisabled)
                    CommandManager.RequerySuggested -= value;
                canExecuteChanged -= value;
            }
        }

        public bool CanExecute(T parameter)
        {
            return canExecuteMethod == null || canExecuteMethod(parameter);
        }

        public void Execute(T parameter)
        {
            executeMethod(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = canExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter)
        {
            // A null parameter becomes default(T): with T = int, null gives 0 and the predicate
            // sees 0. A non-null value of another type, such as the string "5" for T = int, throws
            // InvalidCastException.
            return CanExecute(parameter == null ? default(T) : (T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            // Same conversion as CanExecute, so both always see the same T for a given parameter.
            Execute(parameter == null ? default(T) : (T)parameter);
        }
    }
}
