/*
 * Bindable search criteria: a base with free text, a date range, and a date-time range that keeps
 * date and time of day in separate properties. Every settable property goes through SetProperty,
 * so bound views receive change notifications.
 */
using System;
using Xtension;

namespace RenteRo
{
    public class SearchCriteriaBase : LocalizedObservableObject
    {



        /// <summary>
        /// Only derived classes can set this; it starts as true.
        /// </summary>
        public bool CanSearchText { get; protected set; } = true;

        private string _text;
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }
    }



    public class DateRangeSearch : SearchCriteriaBase
    {

        public DateRangeSearch()
        {
            // The default range runs from today at midnight to the following midnight, one whole
            // day.
            _lower_date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            _upper_date = _lower_date.AddDays(1.0);
        }

        public DateRangeSearch(DateTime lower, DateTime upper)
        {
            _lower_date = lower;
            _upper_date = upper;
        }



        private DateTime _upper_date;

        public DateTime UpperDate
        {
            get { return _upper_date; }
            set { SetProperty(ref _upper_date, value); }
        }



        private DateTime _lower_date;

        public DateTime LowerDate
        {
            get { return _lower_date; }
            set { SetProperty(ref _lower_date, value); }
        }
    }

    public class DateTimeRangeSearch : DateRangeSearch
    {


        public DateTimeRangeSearch()
        {
        }

        public DateTimeRangeSearch(DateTime lower, DateTime upper) : base(lower, upper)
        {
            // A time of day is split off into the time field, leaving the date at midnight. For
            // example, a lower value at 14:30 becomes LowerDate at midnight and LowerTime 14:30,
            // so LowerDateTime gives back the original moment. A value already at midnight leaves
            // the time at zero.
            if(LowerDate.TimeOfDay.TotalSeconds > 0)
            {
                _lower_time = LowerDate.TimeOfDay;
                LowerDate = LowerDate.Date;
            }

            if (UpperDate.TimeOfDay.TotalSeconds > 0)
            {
                _upper_time = UpperDate.TimeOfDay;
                UpperDate = UpperDate.Date;
            }
        }



        private TimeSpan _lower_time = new TimeSpan();

        public TimeSpan LowerTime
        {
            get { return _lower_time; }
            set { SetProperty(ref _lower_time, value); }
        }

        public DateTime LowerDateTime
        {
            // Combines the date-only part with the separate time to rebuild the full moment.
            get { return LowerDate.Add(LowerTime); }
        }



        private TimeSpan _upper_time = new TimeSpan();

        public TimeSpan UpperTime
        {
            get { return _upper_time; }
            set { SetProperty(ref _upper_time, value); }
        }

        public DateTime UpperDateTime
        {
            get { return UpperDate.Add(UpperTime); }
        }
    }
}
