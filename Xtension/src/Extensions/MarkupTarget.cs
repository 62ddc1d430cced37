using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xtension.Extensions
{
    /// <summary>
    /// The property a markup extension was given for. It is held weakly, so that a service's
    /// event that refreshes it later does not keep a closed page alive.
    /// </summary>
    internal sealed class MarkupTarget
    {
        private readonly WeakReference<BindableObject> _target;

        private MarkupTarget(BindableObject target, BindableProperty property)
        {
            _target = new WeakReference<BindableObject>(target);
            Property = property;
        }

        public BindableProperty Property { get; }

        /// <summary>
        /// The target of a bindable property, or null when the value goes elsewhere.
        /// </summary>
        public static MarkupTarget From(IServiceProvider serviceProvider)
        {
            var provider = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (provider?.TargetObject is BindableObject target && provider.TargetProperty is BindableProperty property)
            {
                return new MarkupTarget(target, property);
            }

            return null;
        }

        public bool TryGet(out BindableObject target) => _target.TryGetTarget(out target);
    }
}
