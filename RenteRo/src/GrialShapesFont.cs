/*
 * Gives readable names to single icon-font characters, so code or markup can set an element's text
 * to a name such as Check instead of writing an escape sequence. Every member is a public const
 * string holding one code point from the Unicode Private Use Area, written with the eight-digit \U
 * escape. Each value is no higher than U+FFFF, so each string is exactly one UTF-16 char long. The
 * class keeps no state and has no methods. Nothing here loads or names a font, so these characters
 * show as shapes only where the element that displays them uses a font that maps these code
 * points.
 */
namespace RenteRo
{
    /// <summary>
    /// The class is not static, but every member is const and is read through the type name, so an
    /// instance adds nothing. Because the values are const, the compiler copies them into every
    /// assembly that uses them, so changing a code point here means rebuilding those callers.
    /// </summary>
    public class GrialShapesFont
    {
        /// <summary>
        /// Values run from U+E028 up to U+E954 and are not ordered by code point; the list is
        /// mostly alphabetical by name.
        /// </summary>
        public const string AccountCircle = "\U0000e853";
        public const string ArrowDown = "\U0000e313";
        public const string ArrowLeft = "\U0000e314";
        public const string ArrowRight = "\U0000e315";
        public const string ArrowUp = "\U0000e316";
        public const string AttachFile = "\U0000e226";
        public const string Build = "\U0000e869";
        public const string BoldArrowDown = "\U0000e904";
        public const string BoldArrowLeft = "\U0000e90c";
        public const string BoldArrowRight = "\U0000e90d";
        public const string BoldArrowUp = "\U0000e90e";
        /// <summary>
        /// The card members take U+E90F and U+E911 to U+E913; U+E910, which sits between them,
        /// belongs to Error.
        /// </summary>
        public const string CardAmericaExpress = "\U0000e90f";
        public const string CardGiftcard = "\U0000e8f6";
        public const string CardMastercard = "\U0000e911";
        public const string CardPaypal = "\U0000e912";
        public const string CardVisa = "\U0000e913";
        public const string Carousel = "\U0000e8eb";
        public const string Certificate = "\U0000e901";
        public const string ChatBubble = "\U0000e0ca";
        public const string Check = "\U0000e5ca";
        public const string CheckBox = "\U0000e834";
        public const string CheckCircle = "\U0000e86c";
        public const string Circle = "\U0000e902";
        public const string Close = "\U0000e5cd";
        public const string Code = "\U0000e86f";
        public const string ColorPalette = "\U0000e3b7";
        public const string Copy = "\U0000e14d";
        public const string Create = "\U0000e150";
        public const string CreditCard = "\U0000e870";
        public const string CurrentLandscape = "\U0000e0d3";
        public const string CurrentPortrait = "\U0000e0d4";
        public const string Cut = "\U0000e14e";
        public const string Dashboard = "\U0000e871";
        public const string DesktopMac = "\U0000e30b";
        public const string DesktopWindows = "\U0000e30c";
        public const string Email = "\U0000e0be";
        public const string Error = "\U0000e910";
        public const string Event = "\U0000e878";
        public const string Eye = "\U0000e417";
        public const string Favorite = "\U0000e87d";
        public const string FavoriteBorder = "\U0000e87e";
        public const string FlashOn = "\U0000e3e7";
        public const string Folder = "\U0000e2c7";
        public const string FolderOpen = "\U0000e2c8";
        public const string Forum = "\U0000e926";
        public const string Group = "\U0000e7ef";
        public const string Help = "\U0000e887";
        public const string Hexagon = "\U0000e903";
        public const string Hourglass = "\U0000e88c";
        public const string InsertFile = "\U0000e24d";
        public const string InsertPhoto = "\U0000e251";
        public const string Label = "\U0000e892";
        public const string List = "\U0000e896";
        public const string LocalMovies = "\U0000e54d";
        public const string Lock = "\U0000e897";
        public const string LogoAndroid = "\U0000e859";
        public const string LogoApple = "\U0000e954";
        public const string LogoGrial = "\U0000e933";
        public const string LogoWindows = "\U0000e934";
        public const string Loop = "\U0000e028";
        public const string Menu = "\U0000e5d2";
        public const string Module = "\U0000e8f0";
        public const string Music = "\U0000e405";
        public const string Notifications = "\U0000e914";
        /// <summary>
        /// OutlineCircle through RoundedRectangle, together with Triangle, take the consecutive
        /// code points U+E905 to U+E90B.
        /// </summary>
        public const string OutlineCircle = "\U0000e905";
        public const string OutlineCircles = "\U0000e906";
        public const string OutlineThinCircle = "\U0000e907";
        public const string Paste = "\U0000e14f";
        public const string Person = "\U0000e7fd";
        public const string PhoneAndroid = "\U0000e324";
        public const string PhoneIphone = "\U0000e325";
        public const string PhotoCamera = "\U0000e412";
        public const string Place = "\U0000e55f";
        public const string Power = "\U0000e8ac";
        public const string Public = "\U0000e80b";
        public const string QueryBuilder = "\U0000e8ae";
        public const string RoundOutlineRectangle = "\U0000e908";
        public const string RoundRectangle = "\U0000e909";
        public const string RoundedRectangle = "\U0000e90a";
        public const string School = "\U0000e80c";
        public const string Search = "\U0000e8b6";
        public const string Send = "\U0000e163";
        public const string Settings = "\U0000e8b8";
        public const string SettingsApplications = "\U0000e8b9";
        public const string SettingsRestore = "\U0000e8ba";
        public const string Share = "\U0000e80d";
        public const string ShoppingCart = "\U0000e8cc";
        public const string SocialFacebook = "\U0000e93f";
        public const string SocialFacebookVariant = "\U0000e940";
        public const string SocialGooglePlus = "\U0000e941";
        public const string SocialInstagram = "\U0000e942";
        public const string SocialLinkedin = "\U0000e943";
        public const string SocialTwitter = "\U0000e944";
        public const string SocialVimeo = "\U0000e945";
        public const string SocialWhatsapp = "\U0000e946";
        /// <summary>
        /// SocialYoutube is U+E948 and its variant is U+E947, the reverse of their listed order;
        /// nothing here depends on that order.
        /// </summary>
        public const string SocialYoutube = "\U0000e948";
        public const string SocialYoutubeVariant = "\U0000e947";
        public const string Star = "\U0000e838";
        public const string StarBorder = "\U0000e83a";
        public const string StarHalf = "\U0000e839";
        public const string Storage = "\U0000e1db";
        public const string Tab = "\U0000e8d8";
        public const string TabletAndroid = "\U0000e330";
        public const string TabletMac = "\U0000e331";
        /// <summary>
        /// Tasks holds the same code point as Storage, U+E1DB, so the two names render as the same
        /// glyph and compare equal as strings.
        /// </summary>
        public const string Tasks = "\U0000e1db";
        public const string Triangle = "\U0000e90b";
        public const string Tune = "\U0000e429";
        public const string Warning = "\U0000e915";
        public const string WebAsset = "\U0000e069";
        public const string Whatshot = "\U0000e029";
        public const string ZoomIn = "\U0000e8ff";
        public const string ZoomOut = "\U0000e900";
        /// <summary>
        /// The stroke-device and logo members from here to the end sit outside the alphabetical run
        /// and take the consecutive code points U+E916 through U+E91D.
        /// </summary>
        public const string IpadStrokeDevice = "\U0000e916";
        public const string IphoneStrokeDevice = "\U0000e917";
        public const string AndroidPhoneStrokeDevice = "\U0000e918";
        public const string AndroidTabletStrokeDevice = "\U0000e919";
        public const string LogoLottie = "\U0000e91a";
        public const string LogoVisualStudio = "\U0000e91b";
        public const string LogoXamarinStudio = "\U0000e91c";
        public const string LogoUxdivers = "\U0000e91d";
    }
}
