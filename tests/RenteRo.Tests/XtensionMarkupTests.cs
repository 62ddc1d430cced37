/*
 * Exercises the Xtension markup: i18n strings that follow culture changes, OnOrientationDouble
 * picking a value from the screen's orientation and idiom, and the bool converters on edge inputs.
 * Screen state is set through the shared DeviceOrientationService. Target supplies what a XAML
 * loader would, the object and property being set, so an extension can write that property again
 * when the screen or culture changes.
 */
using System;
using System.Globalization;
using System.Resources;
using RenteRo.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xtension.Core;
using Xtension.Markup;
using Xunit;

namespace RenteRo.Tests
{
    // The platform services are shared statics: tests that change them run one at a time.
    [Collection("PlatformInstance")]
    public class XtensionMarkupTests
    {
        private static readonly DeviceOrientationService Screen = PlatformInstance.DeviceOrientationService;

        [Fact]
        public void I18nGivesTheRegisteredStringAndFollowsCultureChanges()
        {
            var cultures = PlatformInstance.CultureService;
            var original = cultures.CurrentCulture;
            // The resource manager is set directly here rather than through Init.
            cultures.ResourceManager = new ResourceManager("RenteRo.Resx.AppResources", typeof(AppResources).Assembly);
            var label = new Label();

            // Positional form: {Xt:i18n _BrandAppName}.
            label.Text = new i18n { Key = nameof(AppResources._BrandAppName) }.ProvideValue(new Target(label, Label.TextProperty));
            Assert.Equal("HW Viewer", label.Text);

            // Text is cleared before the culture changes, so the assert shows the extension writes
            // the label again on a change. The brand name is the same in both cultures.
            label.Text = null;
            // A culture different from the current one is chosen, so the change really happens.
            cultures.SetCulture(new CultureInfo(original.Name == "de-DE" ? "fr-FR" : "de-DE"));
            Assert.Equal("HW Viewer", label.Text);
            cultures.SetCulture(original);
        }

        /// <summary>
        /// 360×640 is taller than wide and so portrait, giving PortraitPhone = 1. 1280×800 on a
        /// tablet gives LandscapeTablet = 4. A watch has no case of its own, so Default = 9 is
        /// used.
        /// </summary>
        [Theory]
        [InlineData(360, 640, TargetIdiom.Phone, 1)]
        [InlineData(1280, 800, TargetIdiom.Tablet, 4)]
        [InlineData(640, 360, TargetIdiom.Watch, 9)]
        public void OnOrientationChoosesTheScreensCaseElseDefault(double width, double height, TargetIdiom idiom, double expected)
        {
            var markup = new OnOrientationDouble
            {
                PortraitPhone = 1, LandscapePhone = 2, PortraitTablet = 3, LandscapeTablet = 4,
                PortraitDesktop = 5, LandscapeDesktop = 6, Default = 9,
            };
            Screen.SetScreen(new Size(width, height), idiom);

            // With a Default set, a null service provider still yields a value.
            Assert.Equal(expected, markup.ProvideValue(null));
        }

        [Fact]
        public void OnOrientationWithoutDefaultKeepsTheTargetsOwnValueAndFollowsRotation()
        {
            Screen.SetScreen(new Size(360, 640), TargetIdiom.Phone);
            var button = new Button();
            var column = new ColumnDefinition();
            // No Default and no portrait values are given, so in portrait the button keeps
            // WidthRequest's own value of -1.
            var width = new OnOrientationDouble { LandscapePhone = 200, LandscapeTablet = 400 };
            button.WidthRequest = (double)width.ProvideValue(new Target(button, VisualElement.WidthRequestProperty));
            column.SetValue(ColumnDefinition.WidthProperty, new OnOrientationDouble { Default = 80, LandscapePhone = 110 }
                .ProvideValue(new Target(column, ColumnDefinition.WidthProperty)));
            Assert.Equal(-1, button.WidthRequest);
            Assert.Equal(new GridLength(80), column.Width);

            // Rotating to 640×360 updates both targets without calling ProvideValue again, which
            // is why Target is passed.
            Screen.SetScreen(new Size(640, 360), TargetIdiom.Phone);
            Assert.Equal(200, button.WidthRequest);
            Assert.Equal(new GridLength(110), column.Width);

            // Back in portrait the targets return to -1 and 80, not staying at their landscape
            // values.
            Screen.SetScreen(new Size(360, 640), TargetIdiom.Phone);
            Assert.Equal(-1, button.WidthRequest);
            Assert.Equal(new GridLength(80), column.Width);
        }

        /// <summary>
        /// A short 3 shows GreaterThanZero accepts number types other than int. Obj2Bool gives true
        /// for 0 because only null counts as false. InverseBoolean reads null as false and returns
        /// true.
        /// </summary>
        [Theory]
        [InlineData(typeof(GreaterThanZeroConverter), (short)3, true)]
        [InlineData(typeof(GreaterThanZeroConverter), 0, false)]
        [InlineData(typeof(GreaterThanZeroConverter), null, false)]
        [InlineData(typeof(Text2BoolConverter), "a", true)]
        [InlineData(typeof(Text2BoolConverter), null, false)]
        [InlineData(typeof(Obj2BoolConverter), 0, true)]
        [InlineData(typeof(Obj2BoolConverter), null, false)]
        [InlineData(typeof(InverseBooleanConverter), true, false)]
        [InlineData(typeof(InverseBooleanConverter), null, true)]
        public void ConvertersTurnEdgeValuesIntoVisibility(Type converter, object value, bool expected)
        {
            var instance = (IValueConverter)Activator.CreateInstance(converter);

            Assert.Equal(expected, instance.Convert(value, typeof(bool), null, CultureInfo.InvariantCulture));
        }

        // What the XAML loader hands a markup extension: the object and property it sets.
        private sealed class Target : IServiceProvider, IProvideValueTarget
        {
            public Target(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            /// <summary>
            /// Any other service request gets null.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
