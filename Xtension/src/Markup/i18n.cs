using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xtension.Core;
using Xtension.Extensions;

namespace Xtension.Markup
{
    /// <summary>
    /// The registered string for Key in the current culture: {Xt:i18n _Key} or {Xt:i18n Key=_Key}.
    /// The target property gets the new culture's string when the culture changes.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class i18n : IMarkupExtension<string>
    {
        public string Key { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            var cultures = PlatformInstance.CultureService;
            var target = MarkupTarget.From(serviceProvider);
            if (target != null)
            {
                EventHandler<CultureChangeEventArgs> handler = null;
                handler = (sender, args) =>
                {
                    if (target.TryGet(out var view))
                    {
                        view.SetValue(target.Property, cultures.GetString(Key));
                    }
                    else
                    {
                        cultures.CurrentCultureChanged -= handler;
                    }
                };
                cultures.CurrentCultureChanged += handler;
            }

            return cultures.GetString(Key);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
