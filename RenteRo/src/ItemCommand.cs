using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DataLayer.Helpers;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// A command on the selected items of a list. StringID names it (the page finds its toolbar
    /// button by it); CanExecute reads the list's current selection.
    /// </summary>
    public class ItemCommand : ICommand
    {
        private readonly Func<bool> _canExecute;
        private readonly Func<Task> _execute;

        public ItemCommand(string stringId, Func<bool> canExecute, Func<Task> execute)
        {
            StringID = stringId;
            _canExecute = canExecute;
            _execute = execute;
        }

        public string StringID { get; }

        // The page reads CanExecute again whenever the selection changes.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => _canExecute();

        public async void Execute(object parameter)
        {
            try
            {
                await ExecuteAsync();
            }
            catch (Exception ex)
            {
                DependencyService.Get<ILogProvider>().GetLogger().Error(ex, "item command {0} failed", StringID);
            }
        }

        /// <summary>
        /// Runs the command if it can run now.
        /// </summary>
        public Task ExecuteAsync() => _canExecute() ? _execute() : Task.CompletedTask;
    }
}
