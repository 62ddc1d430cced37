/*
 * Lets XAML name an embedded image resource, either as an attribute or as element content, and
 * supplies an ImageSource loaded from it; when no name is given it supplies null.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
                return null;

            return ImageSource.FromResource(Source, (Assembly) null);
        }
    }
}
