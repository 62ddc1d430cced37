using System;
using RenteRo.Resx;

namespace DataLayer
{
    /// <summary>
    /// A day named relative to today: today, yesterday or the day before; other days have no
    /// name (null).
    /// </summary>
    public struct RelativeDate
    {
        private readonly DateTime _date;

        private RelativeDate(DateTime date)
        {
            _date = date;
        }

        public static explicit operator RelativeDate(DateTime date)
        {
            return new RelativeDate(date);
        }

        public static implicit operator string(RelativeDate date)
        {
            switch ((DateTime.Today - date._date.Date).Days)
            {
                case 0:
                    return AppResources._PeriodName_Today;
                case 1:
                    return AppResources._PeriodName_Yesterday;
                case 2:
                    return AppResources._PeriodName_BeforeYesterday;
                default:
                    return null;
            }
        }
    }
}
