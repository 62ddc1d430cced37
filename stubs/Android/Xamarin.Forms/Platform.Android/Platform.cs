// Replacement for the Android host (no Android SDK here): the page host of Forms' Android platform, one per activity. It
// shows the application's main page and the modal pages (the platform's side of Forms'
// navigation), creates the renderers of what is on screen (those exported with
// [assembly: ExportRenderer], a PageRenderer for pages, a ScrollViewRenderer for scroll views),
// lays pages out at the screen's size and keeps the alerts pages ask for until the host answers
// them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class Platform : INavigation
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> s_renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        private static readonly List<AlertArguments> s_alerts = new List<AlertArguments>();
        private static readonly object s_dialogSubscriber = new object();
        private static bool s_subscribed;

        private readonly Activity _activity;
        private readonly Dictionary<Page, Page[]> _shownChildren = new Dictionary<Page, Page[]>();
        private NavigationModel _navModel = new NavigationModel();
        private bool _windowAttached;

        internal Platform(Activity activity)
        {
            _activity = activity;
            _windowAttached = activity.IsWindowAttached;
        }

        public Page Page { get; private set; }

        // Alerts that wait for an answer (AlertArguments.SetResult).
        public static IReadOnlyList<AlertArguments> Alerts
        {
            get
            {
                lock (s_alerts)
                {
                    return s_alerts.Where(a => !a.Result.Task.IsCompleted).ToArray();
                }
            }
        }

        IReadOnlyList<Page> INavigation.ModalStack => _navModel.Modals.ToList();

        IReadOnlyList<Page> INavigation.NavigationStack => new List<Page>();

        private Rectangle Screen => new Rectangle(Point.Zero, Device.Info.ScaledScreenSize);

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return s_renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        internal static void SubscribeToDialogs()
        {
            if (s_subscribed)
            {
                return;
            }
            s_subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(s_dialogSubscriber, Page.AlertSignalName, (page, args) =>
            {
                lock (s_alerts)
                {
                    s_alerts.Add(args);
                }
            });
        }

        internal static void ClearDialogs()
        {
            lock (s_alerts)
            {
                s_alerts.Clear();
            }
        }

        // The new main page replaces the old one and everything shown above it.
        internal void SetPage(Page newRoot)
        {
            if (Page == newRoot)
            {
                return;
            }
            if (_windowAttached)
            {
                foreach (var page in _navModel.Roots.Reverse())
                {
                    Hide(page);
                }
            }
            _navModel = new NavigationModel();
            Page = newRoot;
            if (newRoot == null)
            {
                return;
            }
            _navModel.Push(newRoot, null);
            (newRoot.Parent as Application ?? Application.Current).NavigationProxy.Inner = this;
            if (_windowAttached)
            {
                Show(newRoot);
            }
        }

        internal void AttachWindow()
        {
            _windowAttached = true;
            // A page that appears may push a modal at once; the modal shows itself when pushed.
            foreach (var page in _navModel.Roots.ToList())
            {
                Show(page);
            }
        }

        internal void DetachWindow()
        {
            foreach (var page in _navModel.Roots.Reverse())
            {
                Hide(page);
            }
            _windowAttached = false;
        }

        internal void Relayout()
        {
            foreach (var flyoutPage in _shownChildren.Keys.OfType<FlyoutPage>())
            {
                SetFlyoutBounds(flyoutPage);
            }
            foreach (var page in _navModel.Roots)
            {
                page.Layout(Screen);
            }
        }

        internal bool HandleBackPressed()
        {
            return _navModel.Roots.LastOrDefault()?.SendBackButtonPressed() ?? false;
        }

        Task INavigation.PushModalAsync(Page modal)
        {
            return ((INavigation)this).PushModalAsync(modal, true);
        }

        Task INavigation.PushModalAsync(Page modal, bool animated)
        {
            _navModel.CurrentPage?.SendDisappearing();
            _navModel.PushModal(modal);
            if (_windowAttached)
            {
                Show(modal);
            }
            return Task.CompletedTask;
        }

        Task<Page> INavigation.PopModalAsync()
        {
            return ((INavigation)this).PopModalAsync(true);
        }

        Task<Page> INavigation.PopModalAsync(bool animated)
        {
            var modal = _navModel.PopModal();
            Hide(modal);
            modal.SendDisappearing();
            if (_windowAttached)
            {
                _navModel.CurrentPage?.SendAppearing();
            }
            return Task.FromResult(modal);
        }

        Task INavigation.PushAsync(Page page)
        {
            throw Unsupported("PushAsync");
        }

        Task INavigation.PushAsync(Page page, bool animated)
        {
            throw Unsupported("PushAsync");
        }

        Task<Page> INavigation.PopAsync()
        {
            throw Unsupported("PopAsync");
        }

        Task<Page> INavigation.PopAsync(bool animated)
        {
            throw Unsupported("PopAsync");
        }

        Task INavigation.PopToRootAsync()
        {
            throw Unsupported("PopToRootAsync");
        }

        Task INavigation.PopToRootAsync(bool animated)
        {
            throw Unsupported("PopToRootAsync");
        }

        void INavigation.InsertPageBefore(Page page, Page before)
        {
            throw Unsupported("InsertPageBefore");
        }

        void INavigation.RemovePage(Page page)
        {
            throw Unsupported("RemovePage");
        }

        private static Exception Unsupported(string method)
        {
            return new InvalidOperationException(method + " is not supported globally on Android, please use a NavigationPage.");
        }

        // The pages of a container that are on screen with it.
        private static Page[] ShownChildren(Page page)
        {
            switch (page)
            {
                case NavigationPage navigationPage:
                    return new[] { navigationPage.CurrentPage };
                case FlyoutPage flyoutPage:
                    return new[] { flyoutPage.Flyout, flyoutPage.Detail };
                case TabbedPage tabbedPage:
                    return new[] { tabbedPage.CurrentPage };
                case CarouselPage carouselPage:
                    return new[] { carouselPage.CurrentPage };
                default:
                    return null;
            }
        }

        private static bool IsShown(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is Page page)
                {
                    return GetRenderer(page)?.View.IsAttachedToWindow == true;
                }
            }
            return false;
        }

        private void Show(Page page)
        {
            page.DescendantAdded += OnDescendantAdded;
            page.DescendantRemoved += OnDescendantRemoved;
            Attach(page);
            page.Layout(Screen);
        }

        private void Hide(Page page)
        {
            page.DescendantAdded -= OnDescendantAdded;
            page.DescendantRemoved -= OnDescendantRemoved;
            Detach(page);
        }

        // Renderers attach from the outside in, so a page appears before what it holds.
        private void Attach(Element element)
        {
            if (element is VisualElement visual)
            {
                ((IVisualElementController)visual).IsPlatformEnabled = true;
                GetOrCreateRenderer(visual)?.View.DispatchAttachedToWindow();
            }
            if (element is FlyoutPage flyoutPage)
            {
                SetFlyoutBounds(flyoutPage);
            }
            if (element is Page page && ShownChildren(page) is Page[] shown)
            {
                shown = shown.Where(p => p != null).ToArray();
                _shownChildren[page] = shown;
                page.PropertyChanged -= OnContainerPropertyChanged;
                page.PropertyChanged += OnContainerPropertyChanged;
                foreach (var child in shown)
                {
                    Attach(child);
                }
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray())
            {
                Attach(child);
            }
        }

        private void Detach(Element element)
        {
            IEnumerable<Element> children = ((IElementController)element).LogicalChildren.ToArray();
            if (element is Page page && _shownChildren.TryGetValue(page, out var shown))
            {
                _shownChildren.Remove(page);
                page.PropertyChanged -= OnContainerPropertyChanged;
                children = shown;
            }
            foreach (var child in children)
            {
                Detach(child);
            }
            if (element is VisualElement visual)
            {
                GetRenderer(visual)?.View.DispatchDetachedFromWindow();
            }
        }

        // As the drawer layout places them: the detail fills the screen and the flyout slides in
        // over it, 56 dp short of the screen's width and at most 320 dp wide.
        private void SetFlyoutBounds(FlyoutPage page)
        {
            var controller = (IFlyoutPageController)page;
            controller.DetailBounds = Screen;
            controller.FlyoutBounds = new Rectangle(0, 0, Math.Min(Screen.Width - 56, 320), Screen.Height);
        }

        private IVisualElementRenderer GetOrCreateRenderer(VisualElement element)
        {
            if (s_renderers.TryGetValue(element, out var renderer))
            {
                return renderer;
            }
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
            {
                type = element is Page ? typeof(PageRenderer) : element is ScrollView ? typeof(ScrollViewRenderer) : null;
            }
            if (type == null)
            {
                return null;
            }
            renderer = type.GetConstructor(new[] { typeof(Context) }) != null
                ? (IVisualElementRenderer)Activator.CreateInstance(type, _activity)
                : (IVisualElementRenderer)Activator.CreateInstance(type);
            s_renderers.Add(element, renderer);
            renderer.SetElement(element);
            return renderer;
        }

        // A container that shows another child (a push, a pop, a new detail or tab) hides the
        // child it showed and shows the new one.
        private void OnContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "CurrentPage" && e.PropertyName != "Detail" && e.PropertyName != "Flyout")
            {
                return;
            }
            var container = (Page)sender;
            if (!_shownChildren.TryGetValue(container, out var old))
            {
                return;
            }
            var shown = ShownChildren(container).Where(p => p != null).ToArray();
            _shownChildren[container] = shown;
            foreach (var page in old.Except(shown))
            {
                Detach(page);
            }
            foreach (var page in shown.Except(old))
            {
                Attach(page);
            }
            container.ForceLayout();
        }

        // Views added to a page on screen get their renderers; pages come through their containers.
        private void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            if (!(e.Element is Page) && IsShown(e.Element.Parent))
            {
                Attach(e.Element);
            }
        }

        private void OnDescendantRemoved(object sender, ElementEventArgs e)
        {
            if (!(e.Element is Page))
            {
                Detach(e.Element);
            }
        }
    }
}
