/*
 * Maps readable icon names to one-character strings in the Unicode Private Use Area. Those
 * characters have no standard picture, so they appear as icons only when the text is drawn in a
 * font whose glyph table assigns shapes to these code points. All members are public string
 * constants on one class, so there are no methods, instance state or call order to respect. Many
 * names share a code point, so a value cannot be mapped back to one unique name. Because C# copies
 * const values into each caller at compile time, a changed entry reaches other assemblies only
 * after they are rebuilt.
 */
namespace RenteRo
{

    /// <summary>
    /// Contains only const fields; members are read as FontAwesomeFont.Name. Each value is exactly
    /// one UTF-16 char (Length 1) between U+F000 and U+F2E0. That range lies inside the Basic
    /// Multilingual Plane, so no surrogate pairs are involved and s[0] holds the whole code point.
    /// Being a non-static class without a declared constructor, it still gets a public
    /// parameterless one, although creating an instance gives access to nothing extra.
    /// </summary>
    public class FontAwesomeFont
    {
        public const string Glass = "\uf000";
        public const string Music = "\uf001";
        public const string Search = "\uf002";
        public const string EnvelopeO = "\uf003";
        public const string Heart = "\uf004";
        public const string Star = "\uf005";
        public const string StarO = "\uf006";
        public const string User = "\uf007";
        public const string Film = "\uf008";
        public const string ThLarge = "\uf009";
        public const string Th = "\uf00a";
        public const string ThList = "\uf00b";
        public const string Check = "\uf00c";
        /// <summary>
        /// Remove, Close and Times all hold U+F00D, so they are equal strings. A switch with case
        /// labels for two of them fails to compile as a duplicate case, and Dictionary.Add throws
        /// on the second alias used as a key. Code that must tell these names apart cannot do it by
        /// value.
        /// </summary>
        public const string Remove = "\uf00d";
        public const string Close = "\uf00d";
        public const string Times = "\uf00d";
        public const string SearchPlus = "\uf00e";
        /// <summary>
        /// No constant here uses U+F00F, and the values are not contiguous. Further gaps include
        /// U+F01F to U+F020 and U+F0B3 to U+F0BF. Stepping through code points by arithmetic can
        /// therefore land on characters that have no name in this class.
        /// </summary>
        public const string SearchMinus = "\uf010";
        public const string PowerOff = "\uf011";
        public const string Signal = "\uf012";
        /// <summary>
        /// Gear and Cog share U+F013, while the plural names Gears and Cogs share a different
        /// value, U+F085. Singular and plural are separate characters.
        /// </summary>
        public const string Gear = "\uf013";
        public const string Cog = "\uf013";
        public const string TrashO = "\uf014";
        public const string Home = "\uf015";
        public const string FileO = "\uf016";
        public const string ClockO = "\uf017";
        public const string Road = "\uf018";
        public const string Download = "\uf019";
        public const string ArrowCircleODown = "\uf01a";
        public const string ArrowCircleOUp = "\uf01b";
        public const string Inbox = "\uf01c";
        public const string PlayCircleO = "\uf01d";
        /// <summary>
        /// RotateRight and Repeat share U+F01E. The mirrored pair RotateLeft and Undo sits far away
        /// at U+F0E2, so the two directions are not neighbouring code points.
        /// </summary>
        public const string RotateRight = "\uf01e";
        public const string Repeat = "\uf01e";
        public const string Refresh = "\uf021";
        public const string ListAlt = "\uf022";
        public const string Lock = "\uf023";
        public const string Flag = "\uf024";
        public const string Headphones = "\uf025";
        public const string VolumeOff = "\uf026";
        public const string VolumeDown = "\uf027";
        public const string VolumeUp = "\uf028";
        public const string Qrcode = "\uf029";
        public const string Barcode = "\uf02a";
        public const string Tag = "\uf02b";
        public const string Tags = "\uf02c";
        public const string Book = "\uf02d";
        public const string Bookmark = "\uf02e";
        public const string Print = "\uf02f";
        public const string Camera = "\uf030";
        /// <summary>
        /// This member is named Font, but the class does not load or describe any font. The value
        /// is just the single character U+F031, like every other entry.
        /// </summary>
        public const string Font = "\uf031";
        public const string Bold = "\uf032";
        public const string Italic = "\uf033";
        public const string TextHeight = "\uf034";
        public const string TextWidth = "\uf035";
        public const string AlignLeft = "\uf036";
        public const string AlignCenter = "\uf037";
        public const string AlignRight = "\uf038";
        public const string AlignJustify = "\uf039";
        public const string List = "\uf03a";
        /// <summary>
        /// Dedent and Outdent share U+F03B, and Indent follows at U+F03C. This is one of the spots
        /// where an alias pair and its opposite are adjacent in value.
        /// </summary>
        public const string Dedent = "\uf03b";
        public const string Outdent = "\uf03b";
        public const string Indent = "\uf03c";
        public const string VideoCamera = "\uf03d";
        /// <summary>
        /// Photo, Image and PictureO are three names for U+F03E. The file-flavoured trio
        /// FilePhotoO, FilePictureO and FileImageO holds a separate value, U+F1C5.
        /// </summary>
        public const string Photo = "\uf03e";
        public const string Image = "\uf03e";
        public const string PictureO = "\uf03e";
        public const string Pencil = "\uf040";
        public const string MapMarker = "\uf041";
        public const string Adjust = "\uf042";
        public const string Tint = "\uf043";
        /// <summary>
        /// Edit and PencilSquareO share U+F044, while Pencil (U+F040) and PencilSquare (U+F14B)
        /// each have their own value. Similar names do not imply equal values, so check the literal
        /// before treating two names as interchangeable.
        /// </summary>
        public const string Edit = "\uf044";
        public const string PencilSquareO = "\uf044";
        public const string ShareSquareO = "\uf045";
        public const string CheckSquareO = "\uf046";
        public const string Arrows = "\uf047";
        public const string StepBackward = "\uf048";
        public const string FastBackward = "\uf049";
        public const string Backward = "\uf04a";
        public const string Play = "\uf04b";
        public const string Pause = "\uf04c";
        public const string Stop = "\uf04d";
        public const string Forward = "\uf04e";
        public const string FastForward = "\uf050";
        public const string StepForward = "\uf051";
        public const string Eject = "\uf052";
        public const string ChevronLeft = "\uf053";
        public const string ChevronRight = "\uf054";
        public const string PlusCircle = "\uf055";
        public const string MinusCircle = "\uf056";
        /// <summary>
        /// TimesCircle is U+F057 but TimesCircleO is U+F05C, and CheckCircle U+F058 pairs with
        /// CheckCircleO U+F05D. An O-suffixed variant is not always the next code point after its
        /// plain form.
        /// </summary>
        public const string TimesCircle = "\uf057";
        public const string CheckCircle = "\uf058";
        public const string QuestionCircle = "\uf059";
        public const string InfoCircle = "\uf05a";
        public const string Crosshairs = "\uf05b";
        public const string TimesCircleO = "\uf05c";
        public const string CheckCircleO = "\uf05d";
        public const string Ban = "\uf05e";
        /// <summary>
        /// Arrow, ArrowCircle (U+F0A8 to U+F0AB) and ChevronCircle (U+F137 to U+F13A) all run left,
        /// right, up, down. Within each of these groups the direction can be computed as base plus
        /// 0 to 3, for example ArrowUp = U+F060 + 2 = U+F062.
        /// </summary>
        public const string ArrowLeft = "\uf060";
        public const string ArrowRight = "\uf061";
        public const string ArrowUp = "\uf062";
        public const string ArrowDown = "\uf063";
        /// <summary>
        /// MailForward and Share share U+F064. ShareSquareO (U+F045), ShareSquare (U+F14D) and
        /// ShareAlt (U+F1E0) are all distinct from it.
        /// </summary>
        public const string MailForward = "\uf064";
        public const string Share = "\uf064";
        public const string Expand = "\uf065";
        public const string Compress = "\uf066";
        public const string Plus = "\uf067";
        public const string Minus = "\uf068";
        public const string Asterisk = "\uf069";
        public const string ExclamationCircle = "\uf06a";
        public const string Gift = "\uf06b";
        public const string Leaf = "\uf06c";
        public const string Fire = "\uf06d";
        public const string Eye = "\uf06e";
        public const string EyeSlash = "\uf070";
        /// <summary>
        /// Warning and ExclamationTriangle share U+F071. ExclamationCircle (U+F06A) and Exclamation
        /// (U+F12A) are separate values.
        /// </summary>
        public const string Warning = "\uf071";
        public const string ExclamationTriangle = "\uf071";
        public const string Plane = "\uf072";
        public const string Calendar = "\uf073";
        /// <summary>
        /// Inside this class the simple name Random refers to this string constant. Any code added
        /// to the class that needs the framework's random number type must write System.Random in
        /// full.
        /// </summary>
        public const string Random = "\uf074";
        public const string Comment = "\uf075";
        public const string Magnet = "\uf076";
        public const string ChevronUp = "\uf077";
        public const string ChevronDown = "\uf078";
        public const string Retweet = "\uf079";
        public const string ShoppingCart = "\uf07a";
        public const string Folder = "\uf07b";
        public const string FolderOpen = "\uf07c";
        public const string ArrowsV = "\uf07d";
        public const string ArrowsH = "\uf07e";
        /// <summary>
        /// BarChartO and BarChart share U+F080, unlike most O-suffixed pairs where the suffix
        /// changes the value. For example, Star is U+F005 but StarO is U+F006.
        /// </summary>
        public const string BarChartO = "\uf080";
        public const string BarChart = "\uf080";
        public const string TwitterSquare = "\uf081";
        public const string FacebookSquare = "\uf082";
        public const string CameraRetro = "\uf083";
        public const string Key = "\uf084";
        public const string Gears = "\uf085";
        public const string Cogs = "\uf085";
        public const string Comments = "\uf086";
        public const string ThumbsOUp = "\uf087";
        public const string ThumbsODown = "\uf088";
        public const string StarHalf = "\uf089";
        public const string HeartO = "\uf08a";
        public const string SignOut = "\uf08b";
        public const string LinkedinSquare = "\uf08c";
        public const string ThumbTack = "\uf08d";
        public const string ExternalLink = "\uf08e";
        public const string SignIn = "\uf090";
        public const string Trophy = "\uf091";
        public const string GithubSquare = "\uf092";
        public const string Upload = "\uf093";
        public const string LemonO = "\uf094";
        public const string Phone = "\uf095";
        public const string SquareO = "\uf096";
        public const string BookmarkO = "\uf097";
        public const string PhoneSquare = "\uf098";
        public const string Twitter = "\uf099";
        public const string FacebookF = "\uf09a";
        public const string Facebook = "\uf09a";
        public const string Github = "\uf09b";
        public const string Unlock = "\uf09c";
        public const string CreditCard = "\uf09d";
        public const string Feed = "\uf09e";
        public const string Rss = "\uf09e";
        public const string HddO = "\uf0a0";
        public const string Bullhorn = "\uf0a1";
        public const string Bell = "\uf0f3";
        public const string Certificate = "\uf0a3";
        public const string HandORight = "\uf0a4";
        public const string HandOLeft = "\uf0a5";
        public const string HandOUp = "\uf0a6";
        public const string HandODown = "\uf0a7";
        public const string ArrowCircleLeft = "\uf0a8";
        public const string ArrowCircleRight = "\uf0a9";
        public const string ArrowCircleUp = "\uf0aa";
        public const string ArrowCircleDown = "\uf0ab";
        public const string Globe = "\uf0ac";
        public const string Wrench = "\uf0ad";
        public const string Tasks = "\uf0ae";
        public const string Filter = "\uf0b0";
        public const string Briefcase = "\uf0b1";
        public const string ArrowsAlt = "\uf0b2";
        /// <summary>
        /// Group and Users share U+F0C0. User (U+F007) and UserO (U+F2C0) are different code
        /// points, so the singular and plural user names are not aliases.
        /// </summary>
        public const string Group = "\uf0c0";
        public const string Users = "\uf0c0";
        /// <summary>
        /// Chain and Link share U+F0C1. The opposing pair, Unlink and ChainBroken, shares U+F127.
        /// </summary>
        public const string Chain = "\uf0c1";
        public const string Link = "\uf0c1";
        public const string Cloud = "\uf0c2";
        public const string Flask = "\uf0c3";
        public const string Cut = "\uf0c4";
        public const string Scissors = "\uf0c4";
        public const string Copy = "\uf0c5";
        public const string FilesO = "\uf0c5";
        public const string Paperclip = "\uf0c6";
        public const string Save = "\uf0c7";
        public const string FloppyO = "\uf0c7";
        public const string Square = "\uf0c8";
        /// <summary>
        /// Navicon, Reorder and Bars are three names for U+F0C9. A switch over them can have only
        /// one case.
        /// </summary>
        public const string Navicon = "\uf0c9";
        public const string Reorder = "\uf0c9";
        public const string Bars = "\uf0c9";
        public const string ListUl = "\uf0ca";
        public const string ListOl = "\uf0cb";
        public const string Strikethrough = "\uf0cc";
        public const string Underline = "\uf0cd";
        public const string Table = "\uf0ce";
        public const string Magic = "\uf0d0";
        public const string Truck = "\uf0d1";
        public const string Pinterest = "\uf0d2";
        public const string PinterestSquare = "\uf0d3";
        public const string GooglePlusSquare = "\uf0d4";
        public const string GooglePlus = "\uf0d5";
        public const string Money = "\uf0d6";
        /// <summary>
        /// The Caret group runs down, up, left, right (U+F0D7 to U+F0DA). That order differs from
        /// the left, right, up, down order of the Arrow and Angle groups, so a single
        /// direction-offset table cannot serve every group.
        /// </summary>
        public const string CaretDown = "\uf0d7";
        public const string CaretUp = "\uf0d8";
        public const string CaretLeft = "\uf0d9";
        public const string CaretRight = "\uf0da";
        public const string Columns = "\uf0db";
        /// <summary>
        /// Unsorted and Sort share U+F0DC, SortDown and SortDesc share U+F0DD, and SortUp and
        /// SortAsc share U+F0DE. Down pairs with Desc and Up pairs with Asc.
        /// </summary>
        public const string Unsorted = "\uf0dc";
        public const string Sort = "\uf0dc";
        public const string SortDown = "\uf0dd";
        public const string SortDesc = "\uf0dd";
        public const string SortUp = "\uf0de";
        public const string SortAsc = "\uf0de";
        public const string Envelope = "\uf0e0";
        public const string Linkedin = "\uf0e1";
        public const string RotateLeft = "\uf0e2";
        public const string Undo = "\uf0e2";
        public const string Legal = "\uf0e3";
        public const string Gavel = "\uf0e3";
        public const string Dashboard = "\uf0e4";
        public const string Tachometer = "\uf0e4";
        public const string CommentO = "\uf0e5";
        public const string CommentsO = "\uf0e6";
        public const string Flash = "\uf0e7";
        public const string Bolt = "\uf0e7";
        public const string Sitemap = "\uf0e8";
        public const string Umbrella = "\uf0e9";
        public const string Paste = "\uf0ea";
        public const string Clipboard = "\uf0ea";
        public const string LightbulbO = "\uf0eb";
        public const string Exchange = "\uf0ec";
        public const string CloudDownload = "\uf0ed";
        public const string CloudUpload = "\uf0ee";
        public const string UserMd = "\uf0f0";
        public const string Stethoscope = "\uf0f1";
        public const string Suitcase = "\uf0f2";
        public const string BellO = "\uf0a2";
        public const string Coffee = "\uf0f4";
        public const string Cutlery = "\uf0f5";
        public const string FileTextO = "\uf0f6";
        public const string BuildingO = "\uf0f7";
        public const string HospitalO = "\uf0f8";
        public const string Ambulance = "\uf0f9";
        public const string Medkit = "\uf0fa";
        public const string FighterJet = "\uf0fb";
        public const string Beer = "\uf0fc";
        public const string HSquare = "\uf0fd";
        public const string PlusSquare = "\uf0fe";
        /// <summary>
        /// The AngleDouble names occupy U+F100 to U+F103 in the order left, right, up, down. The
        /// single Angle names follow at U+F104 to U+F107 in the same order, so each single form is
        /// its double form plus 4. For example, AngleDoubleUp U+F102 + 4 = AngleUp U+F106.
        /// </summary>
        public const string AngleDoubleLeft = "\uf100";
        public const string AngleDoubleRight = "\uf101";
        public const string AngleDoubleUp = "\uf102";
        public const string AngleDoubleDown = "\uf103";
        public const string AngleLeft = "\uf104";
        public const string AngleRight = "\uf105";
        public const string AngleUp = "\uf106";
        public const string AngleDown = "\uf107";
        public const string Desktop = "\uf108";
        public const string Laptop = "\uf109";
        public const string Tablet = "\uf10a";
        public const string MobilePhone = "\uf10b";
        public const string Mobile = "\uf10b";
        public const string CircleO = "\uf10c";
        public const string QuoteLeft = "\uf10d";
        public const string QuoteRight = "\uf10e";
        public const string Spinner = "\uf110";
        public const string Circle = "\uf111";
        public const string MailReply = "\uf112";
        public const string Reply = "\uf112";
        public const string GithubAlt = "\uf113";
        public const string FolderO = "\uf114";
        public const string FolderOpenO = "\uf115";
        public const string SmileO = "\uf118";
        public const string FrownO = "\uf119";
        public const string MehO = "\uf11a";
        public const string Gamepad = "\uf11b";
        public const string KeyboardO = "\uf11c";
        public const string FlagO = "\uf11d";
        public const string FlagCheckered = "\uf11e";
        public const string Terminal = "\uf120";
        public const string Code = "\uf121";
        public const string MailReplyAll = "\uf122";
        public const string ReplyAll = "\uf122";
        /// <summary>
        /// StarHalfEmpty, StarHalfFull and StarHalfO all hold U+F123 despite the opposite words in
        /// their names. StarHalf is a different value, U+F089.
        /// </summary>
        public const string StarHalfEmpty = "\uf123";
        public const string StarHalfFull = "\uf123";
        public const string StarHalfO = "\uf123";
        public const string LocationArrow = "\uf124";
        public const string Crop = "\uf125";
        public const string CodeFork = "\uf126";
        public const string Unlink = "\uf127";
        public const string ChainBroken = "\uf127";
        public const string Question = "\uf128";
        public const string Info = "\uf129";
        public const string Exclamation = "\uf12a";
        public const string Superscript = "\uf12b";
        public const string Subscript = "\uf12c";
        public const string Eraser = "\uf12d";
        public const string PuzzlePiece = "\uf12e";
        public const string Microphone = "\uf130";
        public const string MicrophoneSlash = "\uf131";
        public const string Shield = "\uf132";
        public const string CalendarO = "\uf133";
        public const string FireExtinguisher = "\uf134";
        public const string Rocket = "\uf135";
        public const string Maxcdn = "\uf136";
        public const string ChevronCircleLeft = "\uf137";
        public const string ChevronCircleRight = "\uf138";
        public const string ChevronCircleUp = "\uf139";
        public const string ChevronCircleDown = "\uf13a";
        public const string Html5 = "\uf13b";
        public const string Css3 = "\uf13c";
        public const string Anchor = "\uf13d";
        public const string UnlockAlt = "\uf13e";
        public const string Bullseye = "\uf140";
        public const string EllipsisH = "\uf141";
        public const string EllipsisV = "\uf142";
        public const string RssSquare = "\uf143";
        public const string PlayCircle = "\uf144";
        public const string Ticket = "\uf145";
        public const string MinusSquare = "\uf146";
        public const string MinusSquareO = "\uf147";
        public const string LevelUp = "\uf148";
        public const string LevelDown = "\uf149";
        public const string CheckSquare = "\uf14a";
        public const string PencilSquare = "\uf14b";
        public const string ExternalLinkSquare = "\uf14c";
        public const string ShareSquare = "\uf14d";
        public const string Compass = "\uf14e";
        /// <summary>
        /// Each Toggle direction shares its value with a CaretSquareO name: Down is U+F150, Up is
        /// U+F151 and Right is U+F152. The Left pair sits apart at U+F191. ToggleOff (U+F204) and
        /// ToggleOn (U+F205) are unrelated to these four.
        /// </summary>
        public const string ToggleDown = "\uf150";
        public const string CaretSquareODown = "\uf150";
        public const string ToggleUp = "\uf151";
        public const string CaretSquareOUp = "\uf151";
        public const string ToggleRight = "\uf152";
        public const string CaretSquareORight = "\uf152";
        /// <summary>
        /// Each currency here has two or more names for one value. Cny, Rmb, Yen and Jpy all hold
        /// U+F157, so these currencies cannot be told apart by the character.
        /// </summary>
        public const string Euro = "\uf153";
        public const string Eur = "\uf153";
        public const string Gbp = "\uf154";
        public const string Dollar = "\uf155";
        public const string Usd = "\uf155";
        public const string Rupee = "\uf156";
        public const string Inr = "\uf156";
        public const string Cny = "\uf157";
        public const string Rmb = "\uf157";
        public const string Yen = "\uf157";
        public const string Jpy = "\uf157";
        /// <summary>
        /// Ruble, Rouble and Rub are three spellings for U+F158. Won and Krw that follow share
        /// U+F159.
        /// </summary>
        public const string Ruble = "\uf158";
        public const string Rouble = "\uf158";
        public const string Rub = "\uf158";
        public const string Won = "\uf159";
        public const string Krw = "\uf159";
        public const string Bitcoin = "\uf15a";
        public const string Btc = "\uf15a";
        /// <summary>
        /// Inside this class the simple name File means this constant, not the framework's file I/O
        /// type. Code added here that needs that type must qualify it as System.IO.File. FileO
        /// (U+F016) and FileText (U+F15C) are separate values.
        /// </summary>
        public const string File = "\uf15b";
        public const string FileText = "\uf15c";
        /// <summary>
        /// In each Sort Asc/Desc pair the Desc value is the Asc value plus 1: U+F15D/U+F15E,
        /// U+F160/U+F161 and U+F162/U+F163. U+F15F lies between the first two pairs and has no name
        /// here.
        /// </summary>
        public const string SortAlphaAsc = "\uf15d";
        public const string SortAlphaDesc = "\uf15e";
        public const string SortAmountAsc = "\uf160";
        public const string SortAmountDesc = "\uf161";
        public const string SortNumericAsc = "\uf162";
        public const string SortNumericDesc = "\uf163";
        public const string ThumbsUp = "\uf164";
        public const string ThumbsDown = "\uf165";
        public const string YoutubeSquare = "\uf166";
        public const string Youtube = "\uf167";
        public const string Xing = "\uf168";
        public const string XingSquare = "\uf169";
        public const string YoutubePlay = "\uf16a";
        public const string Dropbox = "\uf16b";
        public const string StackOverflow = "\uf16c";
        public const string Instagram = "\uf16d";
        public const string Flickr = "\uf16e";
        public const string Adn = "\uf170";
        public const string Bitbucket = "\uf171";
        public const string BitbucketSquare = "\uf172";
        public const string Tumblr = "\uf173";
        public const string TumblrSquare = "\uf174";
        /// <summary>
        /// The LongArrow names run down, up, left, right at U+F175 to U+F178. This is a third
        /// direction order, distinct from both the Arrow and the Caret groups.
        /// </summary>
        public const string LongArrowDown = "\uf175";
        public const string LongArrowUp = "\uf176";
        public const string LongArrowLeft = "\uf177";
        public const string LongArrowRight = "\uf178";
        public const string Apple = "\uf179";
        public const string Windows = "\uf17a";
        public const string Android = "\uf17b";
        public const string Linux = "\uf17c";
        public const string Dribbble = "\uf17d";
        public const string Skype = "\uf17e";
        public const string Foursquare = "\uf180";
        public const string Trello = "\uf181";
        public const string Female = "\uf182";
        public const string Male = "\uf183";
        public const string Gittip = "\uf184";
        public const string Gratipay = "\uf184";
        public const string SunO = "\uf185";
        public const string MoonO = "\uf186";
        public const string Archive = "\uf187";
        public const string Bug = "\uf188";
        public const string Vk = "\uf189";
        public const string Weibo = "\uf18a";
        public const string Renren = "\uf18b";
        public const string Pagelines = "\uf18c";
        public const string StackExchange = "\uf18d";
        public const string ArrowCircleORight = "\uf18e";
        public const string ArrowCircleOLeft = "\uf190";
        /// <summary>
        /// ToggleLeft and CaretSquareOLeft share U+F191, completing the toggle directions whose
        /// other three pairs sit at U+F150 to U+F152.
        /// </summary>
        public const string ToggleLeft = "\uf191";
        public const string CaretSquareOLeft = "\uf191";
        public const string DotCircleO = "\uf192";
        public const string Wheelchair = "\uf193";
        public const string VimeoSquare = "\uf194";
        public const string TurkishLira = "\uf195";
        public const string Try = "\uf195";
        public const string PlusSquareO = "\uf196";
        public const string SpaceShuttle = "\uf197";
        public const string Slack = "\uf198";
        public const string EnvelopeSquare = "\uf199";
        public const string Wordpress = "\uf19a";
        public const string Openid = "\uf19b";
        /// <summary>
        /// Institution, Bank and University share U+F19C, and MortarBoard and GraduationCap share
        /// the next value, U+F19D.
        /// </summary>
        public const string Institution = "\uf19c";
        public const string Bank = "\uf19c";
        public const string University = "\uf19c";
        public const string MortarBoard = "\uf19d";
        public const string GraduationCap = "\uf19d";
        public const string Yahoo = "\uf19e";
        public const string Google = "\uf1a0";
        public const string Reddit = "\uf1a1";
        public const string RedditSquare = "\uf1a2";
        public const string StumbleuponCircle = "\uf1a3";
        public const string Stumbleupon = "\uf1a4";
        public const string Delicious = "\uf1a5";
        public const string Digg = "\uf1a6";
        public const string PiedPiperPp = "\uf1a7";
        public const string PiedPiperAlt = "\uf1a8";
        public const string Drupal = "\uf1a9";
        public const string Joomla = "\uf1aa";
        public const string Language = "\uf1ab";
        public const string Fax = "\uf1ac";
        public const string Building = "\uf1ad";
        public const string Child = "\uf1ae";
        public const string Paw = "\uf1b0";
        public const string Spoon = "\uf1b1";
        public const string Cube = "\uf1b2";
        public const string Cubes = "\uf1b3";
        public const string Behance = "\uf1b4";
        public const string BehanceSquare = "\uf1b5";
        public const string Steam = "\uf1b6";
        public const string SteamSquare = "\uf1b7";
        public const string Recycle = "\uf1b8";
        /// <summary>
        /// Automobile and Car share U+F1B9, and Cab and Taxi share the following code point,
        /// U+F1BA.
        /// </summary>
        public const string Automobile = "\uf1b9";
        public const string Car = "\uf1b9";
        public const string Cab = "\uf1ba";
        public const string Taxi = "\uf1ba";
        public const string Tree = "\uf1bb";
        public const string Spotify = "\uf1bc";
        public const string Deviantart = "\uf1bd";
        public const string Soundcloud = "\uf1be";
        public const string Database = "\uf1c0";
        public const string FilePdfO = "\uf1c1";
        public const string FileWordO = "\uf1c2";
        public const string FileExcelO = "\uf1c3";
        public const string FilePowerpointO = "\uf1c4";
        /// <summary>
        /// The file-type names come in alias pairs or trios per value: U+F1C5 for the picture
        /// names, U+F1C6 for zip/archive, U+F1C7 for sound/audio and U+F1C8 for movie/video.
        /// FileCodeO at U+F1C9 stands alone.
        /// </summary>
        public const string FilePhotoO = "\uf1c5";
        public const string FilePictureO = "\uf1c5";
        public const string FileImageO = "\uf1c5";
        public const string FileZipO = "\uf1c6";
        public const string FileArchiveO = "\uf1c6";
        public const string FileSoundO = "\uf1c7";
        public const string FileAudioO = "\uf1c7";
        public const string FileMovieO = "\uf1c8";
        public const string FileVideoO = "\uf1c8";
        public const string FileCodeO = "\uf1c9";
        public const string Vine = "\uf1ca";
        public const string Codepen = "\uf1cb";
        public const string Jsfiddle = "\uf1cc";
        /// <summary>
        /// LifeBouy, LifeBuoy, LifeSaver, Support and LifeRing are five names for U+F1CD. This is
        /// the largest group of names sharing one value in the class.
        /// </summary>
        public const string LifeBouy = "\uf1cd";
        public const string LifeBuoy = "\uf1cd";
        public const string LifeSaver = "\uf1cd";
        public const string Support = "\uf1cd";
        public const string LifeRing = "\uf1cd";
        public const string CircleONotch = "\uf1ce";
        /// <summary>
        /// Ra, Resistance and Rebel share U+F1D0, and Ge and Empire share U+F1D1.
        /// </summary>
        public const string Ra = "\uf1d0";
        public const string Resistance = "\uf1d0";
        public const string Rebel = "\uf1d0";
        public const string Ge = "\uf1d1";
        public const string Empire = "\uf1d1";
        public const string GitSquare = "\uf1d2";
        public const string Git = "\uf1d3";
        public const string YCombinatorSquare = "\uf1d4";
        public const string YcSquare = "\uf1d4";
        public const string HackerNews = "\uf1d4";
        public const string TencentWeibo = "\uf1d5";
        public const string Qq = "\uf1d6";
        public const string Wechat = "\uf1d7";
        public const string Weixin = "\uf1d7";
        /// <summary>
        /// Send and PaperPlane share U+F1D8, and their O-suffixed forms SendO and PaperPlaneO share
        /// U+F1D9.
        /// </summary>
        public const string Send = "\uf1d8";
        public const string PaperPlane = "\uf1d8";
        public const string SendO = "\uf1d9";
        public const string PaperPlaneO = "\uf1d9";
        public const string History = "\uf1da";
        public const string CircleThin = "\uf1db";
        public const string Header = "\uf1dc";
        public const string Paragraph = "\uf1dd";
        public const string Sliders = "\uf1de";
        public const string ShareAlt = "\uf1e0";
        public const string ShareAltSquare = "\uf1e1";
        public const string Bomb = "\uf1e2";
        public const string SoccerBallO = "\uf1e3";
        public const string FutbolO = "\uf1e3";
        public const string Tty = "\uf1e4";
        public const string Binoculars = "\uf1e5";
        public const string Plug = "\uf1e6";
        public const string Slideshare = "\uf1e7";
        public const string Twitch = "\uf1e8";
        public const string Yelp = "\uf1e9";
        public const string NewspaperO = "\uf1ea";
        public const string Wifi = "\uf1eb";
        public const string Calculator = "\uf1ec";
        public const string Paypal = "\uf1ed";
        public const string GoogleWallet = "\uf1ee";
        public const string CcVisa = "\uf1f0";
        public const string CcMastercard = "\uf1f1";
        public const string CcDiscover = "\uf1f2";
        public const string CcAmex = "\uf1f3";
        public const string CcPaypal = "\uf1f4";
        public const string CcStripe = "\uf1f5";
        public const string BellSlash = "\uf1f6";
        public const string BellSlashO = "\uf1f7";
        public const string Trash = "\uf1f8";
        public const string Copyright = "\uf1f9";
        public const string At = "\uf1fa";
        public const string Eyedropper = "\uf1fb";
        public const string PaintBrush = "\uf1fc";
        public const string BirthdayCake = "\uf1fd";
        public const string AreaChart = "\uf1fe";
        public const string PieChart = "\uf200";
        public const string LineChart = "\uf201";
        public const string Lastfm = "\uf202";
        public const string LastfmSquare = "\uf203";
        public const string ToggleOff = "\uf204";
        public const string ToggleOn = "\uf205";
        public const string Bicycle = "\uf206";
        public const string Bus = "\uf207";
        public const string Ioxhost = "\uf208";
        public const string Angellist = "\uf209";
        public const string Cc = "\uf20a";
        /// <summary>
        /// Shekel, Sheqel and Ils are three names for U+F20B.
        /// </summary>
        public const string Shekel = "\uf20b";
        public const string Sheqel = "\uf20b";
        public const string Ils = "\uf20b";
        public const string Meanpath = "\uf20c";
        public const string Buysellads = "\uf20d";
        public const string Connectdevelop = "\uf20e";
        public const string Dashcube = "\uf210";
        public const string Forumbee = "\uf211";
        public const string Leanpub = "\uf212";
        public const string Sellsy = "\uf213";
        public const string Shirtsinbulk = "\uf214";
        public const string Simplybuilt = "\uf215";
        public const string Skyatlas = "\uf216";
        public const string CartPlus = "\uf217";
        public const string CartArrowDown = "\uf218";
        public const string Diamond = "\uf219";
        public const string Ship = "\uf21a";
        public const string UserSecret = "\uf21b";
        public const string Motorcycle = "\uf21c";
        public const string StreetView = "\uf21d";
        public const string Heartbeat = "\uf21e";
        public const string Venus = "\uf221";
        public const string Mars = "\uf222";
        public const string Mercury = "\uf223";
        /// <summary>
        /// Intersex and Transgender share U+F224, while TransgenderAlt has its own value, U+F225.
        /// </summary>
        public const string Intersex = "\uf224";
        public const string Transgender = "\uf224";
        public const string TransgenderAlt = "\uf225";
        public const string VenusDouble = "\uf226";
        public const string MarsDouble = "\uf227";
        public const string VenusMars = "\uf228";
        public const string MarsStroke = "\uf229";
        public const string MarsStrokeV = "\uf22a";
        public const string MarsStrokeH = "\uf22b";
        public const string Neuter = "\uf22c";
        public const string Genderless = "\uf22d";
        public const string FacebookOfficial = "\uf230";
        public const string PinterestP = "\uf231";
        public const string Whatsapp = "\uf232";
        public const string Server = "\uf233";
        public const string UserPlus = "\uf234";
        public const string UserTimes = "\uf235";
        /// <summary>
        /// Hotel and Bed share U+F236.
        /// </summary>
        public const string Hotel = "\uf236";
        public const string Bed = "\uf236";
        public const string Viacoin = "\uf237";
        public const string Train = "\uf238";
        public const string Subway = "\uf239";
        public const string Medium = "\uf23a";
        public const string Yc = "\uf23b";
        public const string YCombinator = "\uf23b";
        public const string OptinMonster = "\uf23c";
        public const string Opencart = "\uf23d";
        public const string Expeditedssl = "\uf23e";
        /// <summary>
        /// The Battery names count down as the code point rises: Battery4, Battery and Batteryfull
        /// are U+F240, then Battery3 is U+F241, continuing to Battery0 at U+F244. For a level n
        /// from 0 to 4 the value is U+F244 minus n, for example n = 3 gives U+F241.
        /// </summary>
        public const string Battery4 = "\uf240";
        public const string Battery = "\uf240";
        public const string Batteryfull = "\uf240";
        public const string Battery3 = "\uf241";
        public const string BatteryThreeQuarters = "\uf241";
        public const string Battery2 = "\uf242";
        public const string BatteryHalf = "\uf242";
        public const string Battery1 = "\uf243";
        public const string BatteryQuarter = "\uf243";
        public const string Battery0 = "\uf244";
        public const string BatteryEmpty = "\uf244";
        public const string MousePointer = "\uf245";
        public const string ICursor = "\uf246";
        public const string ObjectGroup = "\uf247";
        public const string ObjectUngroup = "\uf248";
        public const string StickyNote = "\uf249";
        public const string StickyNoteO = "\uf24a";
        public const string CcJcb = "\uf24b";
        public const string CcDinersClub = "\uf24c";
        public const string Clone = "\uf24d";
        public const string BalanceScale = "\uf24e";
        /// <summary>
        /// The Hourglass numbers rise with the code point, unlike Battery and Thermometer.
        /// HourglassO is U+F250, Hourglass1/HourglassStart U+F251, Hourglass2/HourglassHalf U+F252,
        /// Hourglass3/HourglassEnd U+F253 and plain Hourglass U+F254.
        /// </summary>
        public const string HourglassO = "\uf250";
        public const string Hourglass1 = "\uf251";
        public const string HourglassStart = "\uf251";
        public const string Hourglass2 = "\uf252";
        public const string HourglassHalf = "\uf252";
        public const string Hourglass3 = "\uf253";
        public const string HourglassEnd = "\uf253";
        public const string Hourglass = "\uf254";
        /// <summary>
        /// HandGrabO and HandRockO share U+F255, and HandStopO and HandPaperO share U+F256. The
        /// remaining Hand names from U+F257 to U+F25B each have a single name.
        /// </summary>
        public const string HandGrabO = "\uf255";
        public const string HandRockO = "\uf255";
        public const string HandStopO = "\uf256";
        public const string HandPaperO = "\uf256";
        public const string HandScissorsO = "\uf257";
        public const string HandLizardO = "\uf258";
        public const string HandSpockO = "\uf259";
        public const string HandPointerO = "\uf25a";
        public const string HandPeaceO = "\uf25b";
        public const string Trademark = "\uf25c";
        public const string Registered = "\uf25d";
        public const string CreativeCommons = "\uf25e";
        public const string Gg = "\uf260";
        public const string GgCircle = "\uf261";
        public const string Tripadvisor = "\uf262";
        public const string Odnoklassniki = "\uf263";
        public const string OdnoklassnikiSquare = "\uf264";
        public const string GetPocket = "\uf265";
        public const string WikipediaW = "\uf266";
        public const string Safari = "\uf267";
        public const string Chrome = "\uf268";
        public const string Firefox = "\uf269";
        public const string Opera = "\uf26a";
        public const string InternetExplorer = "\uf26b";
        /// <summary>
        /// Tv and Television share U+F26C.
        /// </summary>
        public const string Tv = "\uf26c";
        public const string Television = "\uf26c";
        public const string Contao = "\uf26d";
        public const string FiveHundredPX = "\uf26e";
        public const string Amazon = "\uf270";
        public const string CalendarPlusO = "\uf271";
        public const string CalendarMinusO = "\uf272";
        public const string CalendarTimesO = "\uf273";
        public const string CalendarCheckO = "\uf274";
        public const string Industry = "\uf275";
        public const string MapPin = "\uf276";
        public const string MapSigns = "\uf277";
        public const string MapO = "\uf278";
        public const string Map = "\uf279";
        public const string Commenting = "\uf27a";
        public const string CommentingO = "\uf27b";
        public const string Houzz = "\uf27c";
        public const string Vimeo = "\uf27d";
        public const string BlackTie = "\uf27e";
        public const string Fonticons = "\uf280";
        public const string RedditAlien = "\uf281";
        public const string Edge = "\uf282";
        public const string CreditCardAlt = "\uf283";
        public const string Codiepie = "\uf284";
        public const string Modx = "\uf285";
        public const string FortAwesome = "\uf286";
        public const string Usb = "\uf287";
        public const string ProductHunt = "\uf288";
        public const string Mixcloud = "\uf289";
        public const string Scribd = "\uf28a";
        public const string PauseCircle = "\uf28b";
        public const string PauseCircleO = "\uf28c";
        public const string StopCircle = "\uf28d";
        public const string StopCircleO = "\uf28e";
        public const string ShoppingBag = "\uf290";
        public const string ShoppingBasket = "\uf291";
        public const string Hashtag = "\uf292";
        public const string Bluetooth = "\uf293";
        public const string BluetoothB = "\uf294";
        public const string Percent = "\uf295";
        public const string Gitlab = "\uf296";
        public const string Wpbeginner = "\uf297";
        public const string Wpforms = "\uf298";
        public const string Envira = "\uf299";
        public const string UniversalAccess = "\uf29a";
        public const string WheelchairAlt = "\uf29b";
        public const string QuestionCircleO = "\uf29c";
        public const string Blind = "\uf29d";
        public const string AudioDescription = "\uf29e";
        public const string VolumeControlPhone = "\uf2a0";
        public const string Braille = "\uf2a1";
        public const string AssistiveListeningSystems = "\uf2a2";
        /// <summary>
        /// AslInterpreting and AmericanSignLanguageInterpreting share U+F2A3. Deafness,
        /// HardOfHearing and Deaf share U+F2A4, and Signing and SignLanguage share U+F2A7.
        /// </summary>
        public const string AslInterpreting = "\uf2a3";
        public const string AmericanSignLanguageInterpreting = "\uf2a3";
        public const string Deafness = "\uf2a4";
        public const string HardOfHearing = "\uf2a4";
        public const string Deaf = "\uf2a4";
        public const string Glide = "\uf2a5";
        public const string GlideG = "\uf2a6";
        public const string Signing = "\uf2a7";
        public const string SignLanguage = "\uf2a7";
        public const string LowVision = "\uf2a8";
        public const string Viadeo = "\uf2a9";
        public const string ViadeoSquare = "\uf2aa";
        public const string Snapchat = "\uf2ab";
        public const string SnapchatGhost = "\uf2ac";
        public const string SnapchatSquare = "\uf2ad";
        public const string PiedPiper = "\uf2ae";
        public const string FirstOrder = "\uf2b0";
        public const string Yoast = "\uf2b1";
        public const string Themeisle = "\uf2b2";
        public const string GooglePlusCircle = "\uf2b3";
        public const string GooglePlusOfficial = "\uf2b3";
        /// <summary>
        /// Fa and FontAwesome share U+F2B4. The member name differs from the class name
        /// FontAwesomeFont, which C# requires, since a member may not share its enclosing type's
        /// name.
        /// </summary>
        public const string Fa = "\uf2b4";
        public const string FontAwesome = "\uf2b4";
        public const string HandshakeO = "\uf2b5";
        public const string EnvelopeOpen = "\uf2b6";
        public const string EnvelopeOpenO = "\uf2b7";
        public const string Linode = "\uf2b8";
        public const string AddressBook = "\uf2b9";
        public const string AddressBookO = "\uf2ba";
        /// <summary>
        /// Vcard and AddressCard share U+F2BB, and VcardO and AddressCardO share U+F2BC. Further
        /// down, DriversLicense/IdCard (U+F2C2) and DriversLicenseO/IdCardO (U+F2C3) follow the
        /// same two-name pattern.
        /// </summary>
        public const string Vcard = "\uf2bb";
        public const string AddressCard = "\uf2bb";
        public const string VcardO = "\uf2bc";
        public const string AddressCardO = "\uf2bc";
        public const string UserCircle = "\uf2bd";
        public const string UserCircleO = "\uf2be";
        public const string UserO = "\uf2c0";
        public const string IdBadge = "\uf2c1";
        public const string DriversLicense = "\uf2c2";
        public const string IdCard = "\uf2c2";
        public const string DriversLicenseO = "\uf2c3";
        public const string IdCardO = "\uf2c3";
        public const string Quora = "\uf2c4";
        public const string FreeCodeCamp = "\uf2c5";
        public const string Telegram = "\uf2c6";
        /// <summary>
        /// The Thermometer names count down like Battery: Thermometer4, Thermometer and
        /// ThermometerFull are U+F2C7, then down to Thermometer0/ThermometerEmpty at U+F2CB. For
        /// level n the value is U+F2CB minus n, for example n = 2 gives U+F2C9, matching
        /// ThermometerHalf.
        /// </summary>
        public const string Thermometer4 = "\uf2c7";
        public const string Thermometer = "\uf2c7";
        public const string ThermometerFull = "\uf2c7";
        public const string Thermometer3 = "\uf2c8";
        public const string ThermometerThreeQuarters = "\uf2c8";
        public const string Thermometer2 = "\uf2c9";
        public const string ThermometerHalf = "\uf2c9";
        public const string Thermometer1 = "\uf2ca";
        public const string ThermometerQuarter = "\uf2ca";
        public const string Thermometer0 = "\uf2cb";
        public const string ThermometerEmpty = "\uf2cb";
        public const string Shower = "\uf2cc";
        /// <summary>
        /// Bathtub, S15 and Bath are three names for U+F2CD.
        /// </summary>
        public const string Bathtub = "\uf2cd";
        public const string S15 = "\uf2cd";
        public const string Bath = "\uf2cd";
        public const string Podcast = "\uf2ce";
        public const string WindowMaximize = "\uf2d0";
        public const string WindowMinimize = "\uf2d1";
        public const string WindowRestore = "\uf2d2";
        /// <summary>
        /// TimesRectangle and WindowClose share U+F2D3, and their O forms share U+F2D4. These
        /// values are unrelated to Close (U+F00D) and sit just after WindowMaximize, WindowMinimize
        /// and WindowRestore at U+F2D0 to U+F2D2.
        /// </summary>
        public const string TimesRectangle = "\uf2d3";
        public const string WindowClose = "\uf2d3";
        public const string TimesRectangleO = "\uf2d4";
        public const string WindowCloseO = "\uf2d4";
        public const string Bandcamp = "\uf2d5";
        public const string Grav = "\uf2d6";
        public const string Etsy = "\uf2d7";
        public const string Imdb = "\uf2d8";
        public const string Ravelry = "\uf2d9";
        public const string Eercast = "\uf2da";
        public const string Microchip = "\uf2db";
        public const string SnowflakeO = "\uf2dc";
        public const string Superpowers = "\uf2dd";
        public const string Wpexplorer = "\uf2de";
        /// <summary>
        /// This is the highest value in the class, U+F2E0, reached after a gap at U+F2DF. Constants
        /// with higher code points belong after this line to keep the rising order.
        /// </summary>
        public const string Meetup = "\uf2e0";
    }
}
