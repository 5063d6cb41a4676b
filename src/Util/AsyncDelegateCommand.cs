/*
 * Adapts an async delegate to WPF's ICommand. CanExecute treats a missing predicate as always
 * enabled, and CanExecuteChanged forwards handlers to CommandManager.RequerySuggested, so WPF
 * re-queries on its own. Code can await ExecuteAsync, while bindings go through the explicit
 * ICommand.Execute, which runs the same task as async void.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Quizbuzzer.Util
{
    /// <summary>
    /// Command with a Task returning asynchronous task for async methods.
    /// Under the hood wrapper around standard ICommand.
    /// </summary>
    public class AsyncDelegateCommand : ICommand
    {
        private readonly Func<object, Task> executeAsync;
        private readonly Predicate<object> canExecute;
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }      


        public AsyncDelegateCommand(Func<object, Task> executeAsync, Predicate<object> canExecute = null)
        {
            // A null action fails here at construction instead of at the first execute.
            this.executeAsync = executeAsync ?? throw new ArgumentNullException("executeAsync");
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => this.canExecute == null || this.canExecute(parameter);

        public async Task ExecuteAsync(object parameter) => await this.executeAsync(parameter);

        async void ICommand.Execute(object parameter) => await ExecuteAsync(parameter);
    }
}
