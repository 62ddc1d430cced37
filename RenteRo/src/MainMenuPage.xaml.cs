using System;
using System.Collections.ObjectModel;
using System.Linq;
using DataLayer.Helpers;
using RenteRo.Resx;
using Xamarin.Forms;

namespace RenteRo
{
    public partial class MainMenuPage : ContentPage
    {
        /// <summary>
        /// One line of the side menu: its caption and what a tap does.
        /// </summary>
        public class MenuEntry
        {
            public string Title { get; set; }
            public Action Open { get; set; }
        }

        readonly INavigation _detailNavigation;
        readonly ObservableCollection<MenuEntry> _items = new ObservableCollection<MenuEntry>();
        readonly MenuEntry _licensesItem;

        public MainMenuPage(INavigation detailNavigation)
        {
            InitializeComponent();
            _detailNavigation = detailNavigation;

            _items.Add(new MenuEntry { Title = AppResources._PageTitleDevices, Open = OpenDevices });
            _licensesItem = new MenuEntry { Title = AppResources._PageTitleLicenses, Open = () => Push(new UserLicensesPage()) };
            _items.Add(_licensesItem);
            _items.Add(new MenuEntry { Title = AppResources._PageTitleOptions, Open = () => Push(new OptionsPage()) });
            _items.Add(new MenuEntry { Title = AppResources._PageTitleNotifications, Open = () => Push(new NotificationsPage()) });
            _items.Add(new MenuEntry { Title = AppResources._MenuHelp, Open = () => Push(new WebViewPage(AppResources._urlSupport, true)) });
            _items.Add(new MenuEntry
            {
                Title = AppResources._MenuLogout,
                // RootPage clears the session for an alert titled "Logout" and asks for a new login.
                Open = () => MessagingCenter.Send(new MessagingCenterAlert { Title = "Logout" }, AppResources._constNeedLogin)
            });
            MenuList.ItemsSource = _items;
        }

        /// <summary>
        /// Hides the licences item while the licences page is the start page.
        /// </summary>
        public void SetLicensesMenuVisibility(bool visible)
        {
            if (!visible)
                _items.Remove(_licensesItem);
            else if (!_items.Contains(_licensesItem))
                _items.Insert(1, _licensesItem);
        }

        void OpenDevices()
        {
            // The devices list is the root of the detail stack; going back to it closes what lies above.
            if (_detailNavigation.NavigationStack.FirstOrDefault() is DevicesPage)
                _detailNavigation.PopToRootAsync();
            else
                Push(new DevicesPage());
        }

        void Push(Page page)
        {
            _detailNavigation.PushAsync(page);
        }

        void MenuList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            MenuList.SelectedItem = null;
            if (Parent is MasterDetailPage root)
                root.IsPresented = false;
            (e.Item as MenuEntry)?.Open();
        }
    }
}
