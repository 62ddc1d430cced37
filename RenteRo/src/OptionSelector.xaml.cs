/*
 * Builds a horizontal row of tab-like options from ItemsSource and tracks which one is selected.
 * Each string item becomes a small vertical stack holding a label and a thin underline bar, and
 * the whole row replaces Content. The selection is pushed outward through SelectedIndx, and
 * tapping a row recolors the old and new rows, then raises OptionChanged. Font family and size are
 * read only while rows are built, but the tap handler recolors using the current LabelColor and
 * LabelActiveColor.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RenteRo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionSelector : ContentView
    {
        public event EventHandler OptionChanged;

        /// <summary>
        /// Holds the row stacks in the same order as their labels, so IndexOf on a tapped stack
        /// gives its option index; it is cleared and refilled on every ItemsSource change.
        /// </summary>
        List<Object> _items = new List<object>();

        /// <summary>
        /// Defaults to -1, meaning no selection; OneWayToSource means the control writes this value
        /// out to a bound target and does not take values from it.
        /// </summary>
        public static readonly BindableProperty SelectedIndxProperty =
        BindableProperty.Create("SelectedIndx", typeof(int), typeof(OptionSelector), -1, BindingMode.OneWayToSource);

        public static readonly BindableProperty LabelFontFamilyProperty =
        BindableProperty.Create("LabelFontFamily", typeof(string), typeof(OptionSelector), null, BindingMode.OneWay);

        public static readonly BindableProperty LabelFontSizeProperty =
        BindableProperty.Create("LabelFontSize", typeof(Double), typeof(OptionSelector), -1.0, BindingMode.OneWay);

        public static BindableProperty LabelColorProperty =
        BindableProperty.Create(propertyName: "LabelColor",
                        returnType: typeof(Color),
                        declaringType: typeof(OptionSelector),
                        defaultValue: Color.Default,
                        defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty LabelActiveColorProperty =
        BindableProperty.Create(propertyName: "LabelActiveColor",
                        returnType: typeof(Color),
                        declaringType: typeof(OptionSelector),
                        defaultValue: Color.White,
                        defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(OptionSelector), null,
            BindingMode.OneWay, null, OnItemsSourceChanged);

        public OptionSelector()
        {
            InitializeComponent();
        }

        public int SelectedIndx
        {
            get => (int)GetValue(SelectedIndxProperty);
            set => SetValue(SelectedIndxProperty, value);
        }

        public string LabelFontFamily
        {
            get => (string)GetValue(LabelFontFamilyProperty);
            set => SetValue(LabelFontFamilyProperty, value);
        }

        /// <summary>
        /// Lets XAML give named sizes such as "Large" as well as plain numbers.
        /// </summary>
        [Xamarin.Forms.TypeConverter(typeof(FontSizeConverter))]
        public double LabelFontSize
        {
            get => (double)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }

        public Color LabelColor
        {
            get => (Color)GetValue(LabelColorProperty);
            set => SetValue(LabelColorProperty, value);
        }

        public Color LabelActiveColor
        {
            get => (Color)GetValue(LabelActiveColorProperty);
            set => SetValue(LabelActiveColorProperty, value);
        }

        public System.Collections.IEnumerable ItemsSource
        {
            get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Rebuilds every row from scratch whenever a new non-null enumerable is assigned; a null
        /// or non-enumerable value leaves the current rows in place.
        /// </summary>
        static void OnItemsSourceChanged(BindableObject bindable, 
          object oldValue, object newValue)
        {
            var selector = bindable as OptionSelector;
            if (selector == null)
                return;

            System.Collections.IEnumerable enumerable = newValue as System.Collections.IEnumerable;
            if (enumerable == null)
                return;

            // Only an unset selection is moved to the first option, so an index kept from an
            // earlier source stays as it is, even past the new item count, and then no row shows
            // as active.
            if (-1 == selector.SelectedIndx)
                selector.SelectedIndx = 0;

            selector._items.Clear();

            StackLayout stkMain = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10 };
            // Counts only string items, so indexes line up with _items: the source {"A", 5, "B"}
            // gives A at 0 and B at 1, and 5 is skipped.
            int ndx = 0;
            foreach (object obj in enumerable)
            {
                string label = obj as string;
                if (label != null)
                {
                    StackLayout stkItem = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0
                    };
                    // The selected option's label takes the active color and the others take
                    // LabelColor.
                    stkItem.Children.Add(new Label
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = (double)bindable.GetValue(LabelFontSizeProperty),
                        FontFamily = (string)bindable.GetValue(LabelFontFamilyProperty),
                        Text = label,
                        TextColor = ndx == selector.SelectedIndx ? (Color)bindable.GetValue(LabelActiveColorProperty) : (Color)bindable.GetValue(LabelColorProperty),
                    });
                    // A 2-unit underline bar that is visible only under the selected option.
                    stkItem.Children.Add(new BoxView
                    {
                        HeightRequest = 2,
                        BackgroundColor = ndx == selector.SelectedIndx ? (Color)bindable.GetValue(LabelActiveColorProperty) : Color.Transparent
                    });
                    // Each row gets its own recognizer wired to the shared handler, so the handler
                    // receives the tapped row stack as sender.
                    TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += selector.Gest_Tapped;
                    stkItem.GestureRecognizers.Add(tapGesture);

                    stkMain.Children.Add(stkItem);

                    selector._items.Add(stkItem);
                    ++ndx;
                }
            }

            // Swapping in the new row drops the old stacks from view along with their gesture
            // recognizers.
            selector.Content = stkMain;
        }

        /// <summary>
        /// Ignores taps from senders that are not in the current _items and taps on the row that is
        /// already selected.
        /// </summary>
        public void Gest_Tapped(Object sender, EventArgs e)
        {
            if (sender is StackLayout)
            {
                int ndx = this._items.IndexOf(sender);
                if (0 <= ndx && ndx != this.SelectedIndx)
                {
                    //unselect the current; a selection kept from a longer source has no row here
                    if (SelectedIndx >= 0 && SelectedIndx < _items.Count)
                    {
                        foreach (var itm in ((StackLayout)_items[SelectedIndx]).Children)
                        {
                            // A Label gets its text recolored; any other child, here the underline
                            // BoxView, has its background cleared.
                            if (itm is Label)
                                ((Label)itm).TextColor = LabelColor;
                            else
                                itm.BackgroundColor = Color.Transparent;
                        }
                    }
                    //mark new selected
                    SelectedIndx = ndx;
                    // Gives the tapped row's label and underline the active color.
                    foreach (var itm in ((StackLayout)sender).Children)
                    {
                        if (itm is Label)
                            ((Label)itm).TextColor = LabelActiveColor;
                        else
                            itm.BackgroundColor = LabelActiveColor;
                    }
                    // Raised only after SelectedIndx holds the new index, so handlers can read the
                    // new selection.
                    OptionChanged?.Invoke(this, new EventArgs());
                }
            }
        }
    }
}
