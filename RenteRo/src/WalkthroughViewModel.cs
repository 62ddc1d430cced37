using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Commands of the walkthrough steps; the page hands in its own navigation as delegates.
    /// </summary>
    public class WalkthroughViewModel
    {
        public WalkthroughViewModel(Func<Task> close, Func<Task> moveNext)
        {
            CloseCommand = new Command(async () => await close());
            NextCommand = new Command(async () => await moveNext());
        }

        public ICommand CloseCommand { get; }

        /// <summary>
        /// Shows the next step, or leaves the walkthrough after the last one.
        /// </summary>
        public ICommand NextCommand { get; }
    }
}
