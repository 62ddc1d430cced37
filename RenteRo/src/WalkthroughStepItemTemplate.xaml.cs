/*
 * Code-behind for a XAML page. InitializeComponent is generated from the XAML, which the
 * XamlCompilation attribute compiles at build time, and it builds the visual tree. The five
 * bindable properties hold the values that tree binds to. None of them has a change callback, so
 * setting one only stores it and raises the usual property-change notification for bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    /// <summary>
    /// One step of the walkthrough: an icon, a text and a button that runs the inherited
    /// WalkthroughViewModel's NextCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughStepItemTemplate : ContentPage
    {
        /// <summary>
        /// The defaults are empty strings for the texts and Color.Default for the colours, so a
        /// step with nothing set shows no text and uses platform colours.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WalkthroughStepItemTemplate), string.Empty);
        public static readonly BindableProperty IconTextProperty = BindableProperty.Create(nameof(IconText), typeof(string), typeof(WalkthroughStepItemTemplate), string.Empty);
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(WalkthroughStepItemTemplate), Color.Default);
        public static readonly BindableProperty ButtonBackgroundColorProperty = BindableProperty.Create(nameof(ButtonBackgroundColor), typeof(Color), typeof(WalkthroughStepItemTemplate), Color.Default);
        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(WalkthroughStepItemTemplate), string.Empty);

        public WalkthroughStepItemTemplate()
        {
            // Must run before the page is used, since the elements and bindings declared in the
            // XAML exist only after this call.
            InitializeComponent();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string IconText
        {
            get => (string)GetValue(IconTextProperty);
            set => SetValue(IconTextProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public Color ButtonBackgroundColor
        {
            get => (Color)GetValue(ButtonBackgroundColorProperty);
            set => SetValue(ButtonBackgroundColorProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }
    }
}
