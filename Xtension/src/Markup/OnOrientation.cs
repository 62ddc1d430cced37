using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xtension.Core;
using Xtension.Extensions;

namespace Xtension.Markup
{
    /// <summary>
    /// A value chosen by the screen's orientation and idiom: the case that matches, else Default,
    /// else the target keeps its own value (e.g. -1 for WidthRequest). The target property follows
    /// later orientation changes.
    /// </summary>
    public abstract class OnOrientation<T> : IMarkupExtension
    {
        // The values set in the markup, by property name; a missing name is an unset case.
        private readonly Dictionary<string, T> _values = new Dictionary<string, T>();

        public T Default { get => Get(); set => Set(value); }

        public T PortraitPhone { get => Get(); set => Set(value); }

        public T LandscapePhone { get => Get(); set => Set(value); }

        public T PortraitTablet { get => Get(); set => Set(value); }

        public T LandscapeTablet { get => Get(); set => Set(value); }

        public T PortraitDesktop { get => Get(); set => Set(value); }

        public T LandscapeDesktop { get => Get(); set => Set(value); }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var screen = PlatformInstance.DeviceOrientationService;
            var target = MarkupTarget.From(serviceProvider);
            if (target == null)
            {
                return TryChoose(screen, out var value) ? value : default;
            }

            EventHandler handler = null;
            handler = (sender, args) =>
            {
                if (!target.TryGet(out var view))
                {
                    screen.ResolutionChanged -= handler;
                }
                else if (TryChoose(screen, out var value))
                {
                    view.SetValue(target.Property, value);
                }
                else
                {
                    view.ClearValue(target.Property);
                }
            };
            screen.ResolutionChanged += handler;

            target.TryGet(out var current);
            object result = TryChoose(screen, out var chosen) ? chosen : current.GetValue(target.Property);
            // Compiled XAML casts the value to the property's type itself, so a number meant for a
            // GridLength (ColumnDefinition.Width) is handed over as one.
            if (result is double size && target.Property.ReturnType == typeof(GridLength))
            {
                return new GridLength(size);
            }
            return result;
        }

        /// <summary>
        /// The value set for the screen's orientation and idiom, else Default; false when neither
        /// is set.
        /// </summary>
        public bool TryChoose(DeviceOrientationService screen, out T value)
        {
            var name = (screen.IsLandscape ? "Landscape" : "Portrait") + screen.Idiom;
            return _values.TryGetValue(name, out value) || _values.TryGetValue(nameof(Default), out value);
        }

        private T Get([CallerMemberName] string name = null) => _values.TryGetValue(name, out var value) ? value : default;

        private void Set(T value, [CallerMemberName] string name = null) => _values[name] = value;
    }
}
