using System;

namespace RenteRo.Helpers
{
    public static class NumericExtensions
    {
        /// <summary>
        /// The value kept within min and max.
        /// </summary>
        public static double Clamp(this double value, double min, double max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }
}
