/*
 * Base for observable objects that can react to culture changes: when asked at construction, it
 * subscribes to the platform culture service and passes each new culture to an overridable hook.
 */
using System.Globalization;
using Xtension;

namespace RenteRo
{
    public class LocalizedObservableObject : ObservableObject
    {
        public LocalizedObservableObject(bool listenCultureChanges = false)
        {
            if (listenCultureChanges)
            {
                Xtension.Core.PlatformInstance.CultureService.CurrentCultureChanged += CultureChanged;
            }
        }

        /// <summary>
        /// Does nothing by default; subclasses override it, and it only runs for instances built
        /// with listenCultureChanges set to true.
        /// </summary>
        protected virtual void OnCultureChanged(CultureInfo culture)
        {
            
        }

        private void CultureChanged(object sender, CultureChangeEventArgs args)
        {
            OnCultureChanged(args.NewCulture);
        }
    }
}
