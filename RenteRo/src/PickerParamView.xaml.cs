/*
 * Builds a view bound to a filter parameter, logging construction failures instead of throwing
 * them.
 */
using System;
using DataLayer.Helpers;
using Serilog;
using Xamarin.Forms;

namespace RenteRo
{
    public partial class PickerParamView : ContentView
    {
        /// <summary>
        /// Resolved through DependencyService on every access.
        /// </summary>
        protected ILogger Logger => DependencyService.Get<ILogProvider>().GetLogger();

        public PickerParamView(BaseFilterParam param)
        {
            // Errors here are logged and swallowed, so the caller still gets a view that may lack
            // its content or binding.
            try
            {
                InitializeComponent();
                this.BindingContext = param;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "initializing PickerParamView");
            }
        }
    }
}
