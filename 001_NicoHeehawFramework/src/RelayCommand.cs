/*
 * Wraps an action delegate and an optional enabled check as a WPF ICommand, so a view model can
 * expose them as a bindable command.
 */
using System;
using System.Windows.Input;

namespace NicoHeehaw.Framework
{
    public class RelayCommand : ICommand
    {        
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        #region Constructors
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // The action is required; only the enabled check may be null.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled; otherwise the parameter is passed
            // straight to it.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers attach to CommandManager.RequerySuggested, so WPF re-queries CanExecute on
            // its own triggers. Forcing a re-query means calling
            // CommandManager.InvalidateRequerySuggested, which refreshes every command.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
