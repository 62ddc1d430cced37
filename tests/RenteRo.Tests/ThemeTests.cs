/*
 * Builds the compiled SellarenTheme resource dictionary and checks that it holds every key looked
 * up at application level. Entries that code casts directly must keep the exact type cast to. An
 * OnIdiom or OnPlatform entry is stored as itself, not resolved to a Color or string. The two
 * style checks cover a Label style that supplies its own glyph text and a style shared by Labels
 * and Buttons.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace RenteRo.Tests
{
    public class ThemeTests
    {
        // Every key that the pages and their code look up at application level.
        static readonly string[] AppKeys =
        {
            "AccentColor", "AltMessageBkgColor", "AudioPannel", "BaseContainerColor", "BasePageColor", "BaseTextColor",
            "Brand1DarkColor", "Brand1DarkerAltColor", "BrandColor2", "ComplementColor", "DebugColor", "DeviceColor",
            "DeviceSeparatorColor", "EventFooterIconColor", "EventFooterTextColor", "EventListBkgColor", "EventMarkColor",
            "EventTitleColor", "Gray050", "HWColor", "InactiveDeviceColor", "InstIconsColor", "LicenseNotificationBkgColor",
            "LicenseNotificationTxtColor", "MainWrapperBackgroundColor", "MessageBkgColor", "MessageTxtColor",
            "MsgAltAvatarColor", "MsgAvatarColor", "NoColor", "OkColor", "OverImageTextColor", "PlaceholderColorEntry",
            "DashboardCircleSize", "DashboardCircleSizeL", "DashboardIconSize", "DashboardIconSizeL", "EventMarkSize",
            "EventTitleSize", "MainWrapperPadding", "BoldFont", "BrandImage", "CardsListItemTemplateChevronStyle",
            "CardViewStyle", "DashboardBadgeStyle", "DateCaptionStyle", "FlatCardViewStyle", "FrameHeaderLayoutStyle",
            "FrameLayoutStyle", "IconCloseLabelStyle", "ItalicFont", "LogoImage", "MainLayoutStyle", "MsgFrameStyle",
            "PrimaryActionButtonStyle", "RoundShape", "SecondaryActionButtonStyle", "SmallAltActionButtonStyle",
            "SmallPrimaryActionButtonStyle", "SmallSpacingStyle", "StatusBarShimStyle", "TransparentButtonStyle",
            "ValidationEntryErrorStyle", "FontIcon", "FontIconBase", "FontIonicon", "FontAwesome", "IconsFontFamily",
            "IconsFontFamily2", "IconsFontFamily3", "MuliFontFamily", "OSType2TextImage",
        };

        [Fact]
        public void CompiledThemeHoldsEveryAppKeyInTheTypeItsCallersCast()
        {
            // Constructing the theme directly loads its compiled XAML without a running
            // Application.
            var theme = new SellarenTheme();

            // The key is passed as the message, so a failing Assert.All names the missing key.
            Assert.All(AppKeys, key => Assert.True(theme.ContainsKey(key), key));
            // Code casts these directly, so their types are fixed.
            Assert.IsType<OnIdiom<Color>>(theme["EventFooterTextColor"]);
            Assert.IsType<OnPlatform<string>>(theme["MuliFontFamily"]);
            Assert.IsType<Color>(theme["OverImageTextColor"]);
            Assert.IsType<Color>(theme["Brand1DarkerAltColor"]);
            Assert.IsType<string>(theme["IconsFontFamily3"]);
            // Labels with no text of their own get their glyph from the style.
            var round = (Style)theme["RoundShape"];
            // The Text setter's value must equal GrialShapesFont.Circle exactly.
            Assert.Contains(round.Setters, s => s.Property == Label.TextProperty && (string)s.Value == GrialShapesFont.Circle);
            // FontIonicon styles both Labels and Buttons.
            Assert.True(((Style)theme["FontIonicon"]).TargetType.IsAssignableFrom(typeof(Button)));
        }
    }
}
