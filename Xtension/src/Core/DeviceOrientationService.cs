using System;
using Xamarin.Forms;

namespace Xtension.Core
{
    /// <summary>
    /// The screen's size, orientation and idiom, which the OnOrientation markup chooses by.
    /// </summary>
    public class DeviceOrientationService
    {
        /// <summary>
        /// The screen size in device-independent units.
        /// </summary>
        public Size SceenSize { get; private set; }

        /// <summary>
        /// Unsupported until the platform sets the screen up.
        /// </summary>
        public TargetIdiom Idiom { get; private set; } = TargetIdiom.Unsupported;

        /// <summary>
        /// A screen wider than high is in landscape.
        /// </summary>
        public bool IsLandscape => SceenSize.Width > SceenSize.Height;

        public event EventHandler ResolutionChanged;

        /// <summary>
        /// Stores the screen the platform reports and raises ResolutionChanged when the size or
        /// the idiom differs from the last one.
        /// </summary>
        public void SetScreen(Size sceenSize, TargetIdiom idiom)
        {
            if (sceenSize == SceenSize && idiom == Idiom)
            {
                return;
            }

            SceenSize = sceenSize;
            Idiom = idiom;
            ResolutionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
