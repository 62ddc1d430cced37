using System;
using System.Threading;
using Xamarin.Forms;
using DataLayer;
using DataLayer.Helpers;
using System.Linq;

namespace RenteRo
{
    public partial class OSMLocationViewPage : ContentPage
    {
        /// <summary>
        /// Class specialized in storing information about OSM Marker data
        /// </summary>
        public class OSMMarkerData
        {
            /// <summary>
            /// Full constructor of Marker data class
            /// </summary>
            /// <param name="posLatitude">Latitude part of position</param>
            /// <param name="posLongitude">Longitude part of position</param>
            /// <param name="markLabel">Label content of marker</param>
            /// <param name="markColorHex">Color of marker/bubble</param>
            /// <param name="extraData">Extra JSON data or anything other defined by user to be passed back when marker is tapped</param>
            /// <param name="markerFilename">Image Url/Name for the Marker/Icon Image</param>
            public OSMMarkerData(string posLatitude, string posLongitude, string markLabel, string markColorHex, string extraData = null, string markerFilename = null)
            {
                Type = "Point";
                Latitude = posLatitude;
                Longitude = posLongitude;
                Label = markLabel;
                MarkerColorHex = markColorHex;
                IconFilename = markerFilename;
                Info = extraData;
            }

            /// <summary>
            /// Shortened constructor of Marker data class to create a simple bubble marker
            /// without IconFilename
            /// </summary>
            /// <param name="posLatitude">Latitude part of position</param>
            /// <param name="posLongitude">Longitude part of position</param>
            /// <param name="markLabel">Label content of marker</param>
            /// <param name="markColorHex">Color of marker/bubble</param>
            /// <param name="extraData">Extra JSON data or anything other defined by user to be passed back when marker is tapped</param>
            public OSMMarkerData(string posLatitude, string posLongitude, string markLabel, string markColorHex, string extraData = null) : this(posLatitude, posLongitude, markLabel, markColorHex, extraData, null)
            {
            }

            /// <summary>
            /// Fixed content Type value (i.e. "Point"), other content types not yet supported
            /// </summary>
            public string Type { set; get; }
            /// <summary>
            /// Value of Latitude component of the Position, from -90, Soth Pole, to +90, North Pole
            /// </summary>
            public string Latitude { set; get; }
            /// <summary>
            /// Value of Longitude component of the Position, from -180 to +180, East&West of GMT.
            /// It could be up to 4 decimals based on OSM Object definition
            /// </summary>
            public string Longitude { set; get; }
            /// <summary>
            /// Optional label to show on Bubble/Marker icon
            /// </summary>
            public string Label { set; get; }
            /// <summary>
            /// Optional text or JSON data to pass back when marker is tapped, to identify it
            /// </summary>
            public string Info { set; get; }
            /// <summary>
            /// Optional param with color in HEX form for the Bubble color.
            /// It will not be used if IconFilename is defined with an image file.
            /// </summary>
            public string MarkerColorHex { set; get; }
            /// <summary>
            /// Optional titile for bubble based on OSM documentation
            /// </summary>
            public string BubbleTitle { set; get; }
            /// <summary>
            /// Optional body description for bubble based on OSM documentation
            /// We can also do some HTML5 and CSS here to enrich the maker
            /// </summary>
            public string BubbleDesc { set; get; }
            /// <summary>
            /// Optional image name or URL to ue as icom for the marker Bubble
            /// The Image will be centered after the latitud/longitud and below the Bubble
            /// This is user defined text, without extension AKA "Filename": the text of the icon file stored as local font icons.
            /// The Icon will be taken from Console.Custom.LocationIconOSM parameter if this referecnce is null.
            /// </summary>
            public string IconFilename { set; get; }
        }

        #region Page Controls

        private Grid mainGrid;
        private Grid toolPannel;
        private Label filterDesc;
        private StackLayout dateSelector;
        private DatePicker dtPicker;
        private Button forwardButton;
        private Button searchButton;
        private HybridWebView OSMView;
        private ActivityIndicator loadingIndicator;
        private BoxView mapShade;
        private Grid searchPannel;
        private DatePicker dtMin;
        private TimePicker lowerTime;
        private DatePicker dtMax;
        private TimePicker upperTime;
        private Picker ActTypePicker;
        private Grid previewPannel;
        private StackLayout ActivitiesLayout;

        #endregion  // Page Controls

        /// <summary>
        /// Main constructor of page class
        /// Initialize Components, and Construct search panel info filled by Activity Type Selector
        /// </summary>
        public OSMLocationViewPage()
        {
            InitializeComponent ();

#if HW_DEBUG
            loadingIndicator.Color = (Color)Xamarin.Forms.Application.Current.Resources["DebugColor"];
#endif
        }

        /// <summary>
        /// Build the page layout: tool pannel with date selector, map view, search pannel and preview pannel
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("InverseBoolean", new Xtension.Markup.InverseBooleanConverter());
            IValueConverter inverseBoolean = (IValueConverter)Resources["InverseBoolean"];

            // Tool pannel: back button, filter description or date selector, search button
            var backButton = new Button
            {
                Style = (Style)GetStaticResource("TransparentButtonStyle"),
                Text = "\uF2CA",
                TextColor = (Color)GetStaticResource("OverImageTextColor"),
                FontFamily = (string)GetStaticResource("IconsFontFamily3"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.Clicked += BackButton_Clicked;

            filterDesc = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                InputTransparent = true
            };
            filterDesc.SetBinding(Label.TextProperty, "Description");
            filterDesc.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
            filterDesc.SetBinding(VisualElement.IsVisibleProperty, "IsFilterApplied");

            var prevDateButton = new Button
            {
                Style = (Style)GetStaticResource("FontIonicon"),
                Text = "\uF361",
                TextColor = (Color)GetStaticResource("OverImageTextColor"),
                FontSize = 24,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 45
            };
            prevDateButton.Clicked += PrevDateButton_Clicked;

            dtPicker = new DatePicker
            {
                Format = "d",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            dtPicker.SetBinding(DatePicker.DateProperty, "Date");
            dtPicker.SetDynamicResource(DatePicker.TextColorProperty, "OverImageTextColor");
            dtPicker.PropertyChanged += dtPicker_PropertyChanged;

            forwardButton = new Button
            {
                Style = (Style)GetStaticResource("FontIonicon"),
                Text = "\uF363",
                TextColor = (Color)GetStaticResource("OverImageTextColor"),
                FontSize = 24,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 45
            };
            forwardButton.Clicked += NextDateButton_Clicked;

            dateSelector = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Children = { prevDateButton, dtPicker, forwardButton }
            };
            dateSelector.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFilterApplied", converter: inverseBoolean));

            searchButton = new Button
            {
                Style = (Style)GetStaticResource("TransparentButtonStyle"),
                Text = "\uF2F5",
                TextColor = (Color)GetStaticResource("OverImageTextColor"),
                FontFamily = (string)GetStaticResource("IconsFontFamily3"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            searchButton.Clicked += SearchButton_Clicked;

            toolPannel = new Grid
            {
                Padding = new Thickness(3, 5),
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                }
            };
            toolPannel.SetDynamicResource(VisualElement.BackgroundColorProperty, "HWColor");
            toolPannel.Children.Add(backButton, 0, 0);
            toolPannel.Children.Add(filterDesc, 1, 0);
            toolPannel.Children.Add(dateSelector, 1, 0);
            toolPannel.Children.Add(searchButton, 2, 0);

            // Map area
            OSMView = new HybridWebView();
            OSMView.SetValue(HybridWebView.UriProperty, "indexOSM.html");

            loadingIndicator = new ActivityIndicator
            {
                WidthRequest = 80,
                IsVisible = false,
                IsRunning = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            loadingIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "HWColor");

            var noLocationsLabel = new Label
            {
                Text = "No Available Locations",
                BackgroundColor = Color.Transparent,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
            noLocationsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanPlay", BindingMode.OneWay, inverseBoolean));
            noLocationsLabel.SetDynamicResource(Label.TextColorProperty, "HWColor");

            mapShade = new BoxView
            {
                BackgroundColor = Color.Gray,
                Opacity = 0,
                InputTransparent = true
            };

            mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 55 },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.Children.Add(toolPannel, 0, 0);
            mainGrid.Children.Add(OSMView, 0, 1);
            mainGrid.Children.Add(loadingIndicator, 0, 1);
            mainGrid.Children.Add(noLocationsLabel, 0, 1);
            mainGrid.Children.Add(mapShade, 0, 1);

            // Search pannel: cancel/apply buttons and filter fields
            var cancelFilterButton = new Button
            {
                Style = (Style)GetStaticResource("FontIonicon"),
                Text = "\uF129",
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            cancelFilterButton.SetDynamicResource(Button.TextColorProperty, "HWColor");
            cancelFilterButton.Clicked += CancelFilterButton_Clicked;

            var applyFilterButton = new Button
            {
                Style = (Style)GetStaticResource("FontIonicon"),
                Text = "\uF121",
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            applyFilterButton.SetDynamicResource(Button.TextColorProperty, "HWColor");
            applyFilterButton.Clicked += ApplyFilterButton_Clicked;

            var filterButtons = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { cancelFilterButton, applyFilterButton }
            };

            dtMin = new DatePicker
            {
                Format = "d",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            dtMin.SetBinding(DatePicker.DateProperty, "LowerDate");
            dtMin.SetDynamicResource(DatePicker.TextColorProperty, "BaseTextColor");
            dtMin.PropertyChanged += dtMin_PropertyChanged;

            lowerTime = new TimePicker
            {
                Format = "HH:mm",
                HorizontalOptions = LayoutOptions.Fill
            };
            lowerTime.SetBinding(TimePicker.TimeProperty, "LowerTime");
            lowerTime.SetDynamicResource(TimePicker.TextColorProperty, "BaseTextColor");
            lowerTime.PropertyChanged += lowerTime_PropertyChanged;

            dtMax = new DatePicker
            {
                Format = "d",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            dtMax.SetBinding(DatePicker.DateProperty, "UpperDate");
            dtMax.SetBinding(DatePicker.MinimumDateProperty, new Binding("Date", source: dtMin));
            dtMax.SetDynamicResource(DatePicker.TextColorProperty, "BaseTextColor");
            dtMax.PropertyChanged += dtMax_PropertyChanged;

            upperTime = new TimePicker
            {
                Format = "HH:mm",
                HorizontalOptions = LayoutOptions.Fill
            };
            upperTime.SetBinding(TimePicker.TimeProperty, "UpperTime");
            upperTime.SetDynamicResource(TimePicker.TextColorProperty, "BaseTextColor");
            upperTime.PropertyChanged += upperTime_PropertyChanged;

            ActTypePicker = new Picker
            {
                Margin = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ActTypePicker.SetDynamicResource(Picker.TextColorProperty, "BaseTextColor");
            ActTypePicker.SetBinding(Picker.ItemsSourceProperty, "PredefinedActTypes");
            ActTypePicker.SetBinding(Picker.SelectedIndexProperty, "ActTypeIndex");

            var networkEntry = new Entry
            {
                Margin = new Thickness(10, 0),
                Placeholder = "Network Name",
                PlaceholderColor = Color.LightGray
            };
            networkEntry.SetBinding(Entry.TextProperty, "NetworkName");
            networkEntry.SetDynamicResource(Entry.TextColorProperty, "BaseTextColor");

            var filterFields = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new Label
                    {
                        Text = "After",
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalOptions = LayoutOptions.Start
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(10, 0),
                        BackgroundColor = Color.Transparent,
                        Children = { dtMin, lowerTime }
                    },
                    new Label
                    {
                        Text = "Before",
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalOptions = LayoutOptions.Start
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(10, 0),
                        BackgroundColor = Color.Transparent,
                        Children = { dtMax, upperTime }
                    },
                    new Label
                    {
                        Margin = new Thickness(0, 10, 0, 0),
                        Text = "Activity Type",
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                        HorizontalOptions = LayoutOptions.Start
                    },
                    ActTypePicker,
                    networkEntry
                }
            };

            searchPannel = new Grid
            {
                ColumnSpacing = 5,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 5, 0, 5),
                TranslationY = -290,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                }
            };
            AbsoluteLayout.SetLayoutBounds(searchPannel, new Rectangle(0, 0, 1, 280));
            AbsoluteLayout.SetLayoutFlags(searchPannel, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            searchPannel.Children.Add(filterButtons, 1, 0);
            searchPannel.Children.Add(filterFields, 0, 0);

            // Preview pannel for the activities of a location
            ActivitiesLayout = new StackLayout
            {
                Style = (Style)GetStaticResource("MainLayoutStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            previewPannel = new Grid
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                TranslationY = -350
            };
            AbsoluteLayout.SetLayoutBounds(previewPannel, new Rectangle(0, 0, 1, 340));
            AbsoluteLayout.SetLayoutFlags(previewPannel, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            previewPannel.Children.Add(ActivitiesLayout);

            Content = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { mainGrid, searchPannel, previewPannel }
            };
        }

        /// <summary>
        /// Look up a resource in the page resources first and then in the application resources
        /// </summary>
        /// <param name="key">Resource key</param>
        /// <returns>Resource value</returns>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return value;
            return Xamarin.Forms.Application.Current.Resources[key];
        }

        /// <summary>
        /// Refresh query fields from console User settings and load initial data
        /// </summary>
        public void SetupQueryFilters()
        {
            // Apply current user top filter settings stored in consoleUser.Custom
            ApplyUserSettings(UseLiveData);
            // Self invoque process to collect data from StatesData History.
            GetLocationData(!UseLiveData);
        }

        /// <summary>
        /// Process UI to change Datestamp of Filter / Refresh Markers
        /// </summary>
        /// <param name="moveFwd">bool indicating if we will move forward or backward</param>
        protected void ChgDateFilter(bool moveFwd)
        {
            DateTime filterDt;
            string desc;
            filterDt = dtMin.Date = dtMax.Date = dtPicker.Date = dtPicker.Date.AddDays(moveFwd ? 1 : -1);
            desc = (RelativeDate)filterDt;
            filterDesc.Text = "Activities on " + (!string.IsNullOrEmpty(desc) ? desc : ("" + filterDt.DayOfWeek + ", "
                + AppInfo.GetDatetimeDescription(ref filterDt))) + ":";
        }

        /// <summary>
        /// Change the Value of Lower Activity Date Filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void dtMin_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Date"))
            {
                if (filterDesc != null && filterDesc.Text != "Activities between " + dtMin.Date.ToShortDateString() + " to " + dtMax.Date.ToShortDateString() + ":")
                    filterDesc.Text = "Activities between " + dtMin.Date.ToShortDateString() + " to " + dtMax.Date.ToShortDateString() + ":";
            }

            lowerTime_PropertyChanged(sender, e);
        }

        /// <summary>
        /// Change the Value of Upper Activity Date Filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void dtMax_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Date"))
            {
                if (filterDesc != null && filterDesc.Text != "Activities between " + dtMin.Date.ToShortDateString() + " to " + dtMax.Date.ToShortDateString() + ":")
                    filterDesc.Text = "Activities between " + dtMin.Date.ToShortDateString() + " to " + dtMax.Date.ToShortDateString() + ":";
            }

            upperTime_PropertyChanged(sender, e);
        }

        /// <summary>
        /// Change the Date of the date Filter control for the Locations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void dtPicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Date"))
            {
                DateTime filterDt;
                string desc;
                filterDt = dtMax.Date = dtMin.Date = dtPicker.Date;
                desc = (RelativeDate)filterDt;
                filterDesc.Text = "Activities on " + (!string.IsNullOrEmpty(desc) ? desc : ("" + filterDt.DayOfWeek + ", "
                    + AppInfo.GetDatetimeDescription(ref filterDt))) + ":";
                GetLocationData(!UseLiveData);
            }
        }

        /// <summary>
        /// Change the lower Time part of Filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lowerTime_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Time"))
            {
                // Times are compared with their dates, so a later time on an earlier day stays.
                if (dtMin.Date + lowerTime.Time > dtMax.Date + upperTime.Time)
                    upperTime.Time = lowerTime.Time;
            }
        }

        /// <summary>
        /// Change the upper Time part of Filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void upperTime_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Time"))
            {
                if (dtMax.Date + upperTime.Time < dtMin.Date + lowerTime.Time)
                    lowerTime.Time = upperTime.Time;
            }
        }

        #region Search Panel Events

        /// <summary>
        /// Move Filter one day to the past and refresh page content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void PrevDateButton_Clicked(object sender, EventArgs e)
        {
            ChgDateFilter(false);
        }

        /// <summary>
        /// Move Filter one day to the future and refresh page content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void NextDateButton_Clicked(object sender, EventArgs e)
        {
            ChgDateFilter(true);
        }

        /// <summary>
        /// Move search filter panel to the upper visible spot in page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void SearchButton_Clicked(object sender, EventArgs e)
        {
            // Turn opacity on for cloud layer shadow
            mapShade.Opacity = 0.65;
            // Shade semaphore to enable zoom map clicking
            mapShade.InputTransparent = false;
            // Enable search pannel to be visible
            if (Optimizations)
                PagePanToTop();
            else
                searchPannel.TranslateTo(0, 0, 250, Easing.SinOut);
        }

        /// <summary>
        /// Apply Search filter panel filters and refresh page content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ApplyFilterButton_Clicked(object sender, EventArgs e)
        {
            // Hide search panel again
            if (Optimizations)
                PagePanToDown();
            else
                searchPannel.TranslateTo(0, -290, 500, Easing.CubicIn);
            // Semaphore to disable zoom map click
            mapShade.InputTransparent = true;
            mapShade.Opacity = 0;

            IsFilterApplied = true;
            ExecuteFilteredRefresh();
        }

        /// <summary>
        /// Cancel Search filter panel filters and refresh page content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CancelFilterButton_Clicked(object sender, EventArgs e)
        {
            // Hide search panel again
            if (Optimizations)
                PagePanToDown();
            else
                searchPannel.TranslateTo(0, -290, 250, Easing.SinIn);
            // Semaphore to disable zoom map click
            mapShade.InputTransparent = true;
            mapShade.Opacity = 0;
        }

        #endregion  // Search Panel Events

        /// <summary>
        /// Configure the page screen after all UI has been shown to the user
        /// </summary>
        /// <returns>Section name for heading section on client screen</returns>
        public string PageOnAppearing()
        {
            string selectorTitle;   // Section name for heading section
            // Keep Maps for Android from being resized
#if __ANDROID__
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.SoftInput.SetAdjustNothing(this);
#endif

            // Setup initial filters and data queries from console stored parameters
            SetupQueryFilters();

            // Recover and store last Section name
            Xamarin.Forms.Application.Current.Properties.TryGetValue(_consoleUser.ID + "." + Literals.sLastSel, out object lastSel);
            string selName = selectorTitle = lastSel as string;
            if (selName != null)
            {
                foreach (var key in Xamarin.Forms.Application.Current.Properties.Keys.ToList<string>())
                {
                    if (key.Contains("." + Literals.sLastSel) && !key.Equals(_console.SelectedUser.ID + "." + Literals.sLastSel))
                        Xamarin.Forms.Application.Current.Properties.Remove(key);
                }
            }
            else
                selectorTitle = Literals.NoSelTitle;
            Xamarin.Forms.Application.Current.Properties[_consoleUser.ID + "." + Literals.sLastSel] 
                = _consoleUser.ID + "." + Literals.sLocSel;

            // Validate availability of params in console current user and main console user in case it was changed:
            if (availableParamIndexes.Count == 0)
                foreach (Parameter actParam in _console.ConsoleParameters.Values)
                    if (actParam.HoldsGeo)
                        availableParamIndexes.Add(actParam.ID);

            if (_consoleUser.Attached.Count == 0)
                foreach (Parameter actParam in _console.ConsoleAppUsers[_console.MainSuscriberCollection.UserCollectionID].ConsoleParameters.Values)
                    if (actParam.HoldsGeo)
                        availableParamIndexes.Add(actParam.ID);

            // Look into service for new location info
            if (availableParamIndexes.Count > 0 && initialRecover)
            {
                initialRecover = false;
                Xamarin.Forms.Device.StartTimer(requeryTS, () =>
                {
                    if (availableParamIndexes != null && _console != null && availableParamIndexes.Count > 0)
                    {
                        _mutex.WaitOne();
                        mapShade.Opacity = 0.35;
                        mapShade.InputTransparent = false;

                        _busyWCount = 0;
                        GetLastState();
                    }
                    return false;
                });
            }
            else if (_console != null)
            {
                _mutex.WaitOne();

                // Restart search box opacity
                if (mapShade?.Opacity > 0)
                {
                    mapShade.Opacity = 0.0;
                    mapShade.InputTransparent = true;
                }
                if (previewPannel != null)
                    previewPannel.TranslateTo(0, 0, 250, Easing.CubicIn);

                _console = DataLayerGlobal.ThreadSafeCopy(_console, true) as DataLayer.Console;
                _consoleUser = _console.SelectedUser;
                _mutex.ReleaseMutex();
            }

            return selectorTitle;
        }
    }
}
