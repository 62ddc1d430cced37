/*
 * Event data carrying the newly set culture, which is fixed at construction.
 */
using System;
using System.Globalization;

namespace Xtension
{
    public class CultureChangeEventArgs : EventArgs
    {
        public CultureChangeEventArgs(CultureInfo newCulture)
        {
            NewCulture = newCulture;
        }

        public CultureInfo NewCulture { get; }
    }
}
