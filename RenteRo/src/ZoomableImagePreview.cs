using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenteRo.Helpers;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// Shows one of a list of local image files at a time: a swipe turns to the next or previous
    /// one, a pinch zooms (1 to MaxZoom times), a tap raises ImageTapped.
    /// </summary>
    public class ZoomableImagePreview : ContentView
    {
        public const double MaxZoom = 4;

        private readonly Image _image = new Image { Aspect = Aspect.AspectFit };
        private IList<string> _images = new List<string>();
        private int _index;

        public ZoomableImagePreview()
        {
            Content = _image;

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => ImageTapped?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);

            foreach (var direction in new[] { SwipeDirection.Left, SwipeDirection.Right })
            {
                var swipe = new SwipeGestureRecognizer { Direction = direction };
                swipe.Swiped += (s, e) => Show(_index + (e.Direction == SwipeDirection.Left ? 1 : -1));
                GestureRecognizers.Add(swipe);
            }

            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += Pinch_PinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        public event EventHandler ImageTapped;

        /// <summary>
        /// The files to show; the first one is shown.
        /// </summary>
        public IList<string> Images
        {
            get => _images;
            set
            {
                _images = value ?? new List<string>();
                Show(0);
            }
        }

        /// <summary>
        /// Path of the file shown; null when there is none.
        /// </summary>
        public string CurrentImage => _index < _images.Count ? _images[_index] : null;

        public Task ScaleToMaxZoom()
        {
            return _image.ScaleToExtended(MaxZoom, 250, Easing.CubicInOut);
        }

        /// <summary>
        /// Shows the file at index, unzoomed; an index outside the list changes nothing.
        /// </summary>
        private void Show(int index)
        {
            if (index < 0 || (index >= _images.Count && _images.Count > 0))
                return;
            _index = index;
            _image.Scale = 1;
            _image.Source = CurrentImage == null ? null : ImageSource.FromFile(CurrentImage);
        }

        private void Pinch_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Each update's scale is relative to the previous one.
            if (e.Status == GestureStatus.Running)
                _image.Scale = (_image.Scale * e.Scale).Clamp(1, MaxZoom);
        }
    }
}
