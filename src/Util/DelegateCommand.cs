using System;
using System.Windows.Input;

namespace Quizbuzzer.Util
{

    /// <summary>
    /// Command that automatically checks for refreshing the bindings.
    /// </summary>
    public class DelegateCommand : ICommand
    {


        private readonly Action<object> execute; // action to execute
        private readonly Predicate<object> canExecute; // bool to check if it can execute
        /// <summary>
        /// Tied to CommandManager.RequerySuggested, so WPF re-checks CanExecute on its own and
        /// callers never raise this event.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }


        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Can always execute command, if not otherwise defined with the second optional param.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter) => this.canExecute == null || this.canExecute(parameter);

        /// <summary>
        /// Command execution.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public void Execute(object parameter) => this.execute(parameter);

        /// <summary>
        /// Runs the action synchronously; an async lambda passed in runs as fire-and-forget.
        /// </summary>
        void ICommand.Execute(object parameter) => Execute(parameter);
    }
}
