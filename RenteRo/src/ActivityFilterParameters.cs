using System;
using System.Collections.Generic;
using System.Linq;
using DataLayer.Models;
using RenteRo.Resx;

namespace RenteRo
{
    /// <summary>
    /// What an activity list shows: one device's activities of one type, narrowed by text, a
    /// period, the type's extra criteria and favourites, in date order. The filter page edits a
    /// copy (MakeCopy) that replaces the live one when applied.
    /// </summary>
    public class ActivityFilterParameters : DateTimeRangeSearch, IDisposable
    {
        private int _selectedPeriodIndex;
        private int _selectedOrderIndex;
        private bool _favoritesOnly;

        private ActivityFilterParameters(ActivityType type, long deviceId)
        {
            ActType = type;
            DeviceId = deviceId;
            AdditionalParams = CreateAdditionalParams(type);
        }

        /// <summary>
        /// A filter with no criterion set for a device's activities of one type (All: every type).
        /// </summary>
        public static ActivityFilterParameters CreateFilterParameters(ActivityType type, long deviceId)
        {
            return new ActivityFilterParameters(type, deviceId);
        }

        public ActivityType ActType { get; }

        public long DeviceId { get; }

        /// <summary>
        /// True once the filter page applied this filter with a criterion set.
        /// </summary>
        public bool IsApplied { get; set; }

        public bool FavoritesOnly
        {
            get => _favoritesOnly;
            set => SetProperty(ref _favoritesOnly, value);
        }

        public bool IsChatType => ActType == ActivityType.Chat;

        public IList<string> PredefinedPeriods { get; } = new List<string>
        {
            AppResources._PeriodName_All, AppResources._PeriodName_Today, AppResources._PeriodName_Yesterday,
            AppResources._PeriodName_BeforeYesterday, AppResources._PeriodName_Custom
        };

        public int SelectedPeriodIndex
        {
            get => _selectedPeriodIndex;
            set
            {
                if (SetProperty(ref _selectedPeriodIndex, value))
                    OnPropertyChanged(nameof(SelectedPeriod));
            }
        }

        /// <summary>
        /// The period of SelectedPeriodIndex, which the period picker writes; no selection is All.
        /// </summary>
        public PredefinedPeriod SelectedPeriod => SelectedPeriodIndex > 0 ? (PredefinedPeriod)SelectedPeriodIndex : PredefinedPeriod.All;

        /// <summary>
        /// Index 0 lists the newest activities first, index 1 the oldest first.
        /// </summary>
        public IList<string> SortingOrders { get; } = new List<string> { AppResources._OrderName_DESC, AppResources._OrderName_ASC };

        public int SelectedOrderIndex
        {
            get => _selectedOrderIndex;
            set => SetProperty(ref _selectedOrderIndex, value);
        }

        public bool NewestFirst => SelectedOrderIndex != 1;

        public IEnumerable<BaseFilterParam> AdditionalParams { get; }

        public bool IsEmpty => string.IsNullOrEmpty(Text) && SelectedPeriod == PredefinedPeriod.All && NewestFirst
            && AdditionalParams.All(p => p.FilterValue == null);

        /// <summary>
        /// The criteria in words, for the banner over a filtered list.
        /// </summary>
        public string Description
        {
            get
            {
                var parts = new List<string>();
                if (!string.IsNullOrEmpty(Text))
                    parts.Add("\"" + Text + "\"");
                if (SelectedPeriod == PredefinedPeriod.Custom)
                    parts.Add(LowerDateTime.ToString("g") + " - " + UpperDateTime.ToString("g"));
                else if (SelectedPeriod != PredefinedPeriod.All)
                    parts.Add(PredefinedPeriods[SelectedPeriodIndex]);
                parts.AddRange(AdditionalParams.Where(p => p.FilterValue != null).Select(p => p.ParamName + ": " + p.ValueText));
                if (!NewestFirst)
                    parts.Add(SortingOrders[SelectedOrderIndex]);
                return string.Join(", ", parts);
            }
        }

        /// <summary>
        /// The time bounds of the selected period (both included), null where it has none.
        /// </summary>
        public (DateTime? lower, DateTime? upper) GetTimeBounds()
        {
            DateTime today = DateTime.Today;
            switch (SelectedPeriod)
            {
                case PredefinedPeriod.Today:
                    return (today, today.AddDays(1).AddTicks(-1));
                case PredefinedPeriod.Yesterday:
                    return (today.AddDays(-1), today.AddTicks(-1));
                case PredefinedPeriod.BeforeYesterday:
                    return (today.AddDays(-2), today.AddDays(-1).AddTicks(-1));
                case PredefinedPeriod.Custom:
                    return (LowerDateTime, UpperDateTime);
                default:
                    return (null, null);
            }
        }

        /// <summary>
        /// The extra criteria that are set, by ActivityObject property name.
        /// </summary>
        public Dictionary<string, object> GetExtraParams()
        {
            return AdditionalParams.Where(p => p.FilterValue != null).ToDictionary(p => p.FieldName, p => p.FilterValue);
        }

        /// <summary>
        /// Takes every criterion of source, favourites-only and the extra criteria included, so
        /// that an edited copy replaces the live filter without losing any of them.
        /// </summary>
        public void MakeCopy(ActivityFilterParameters source)
        {
            Text = source.Text;
            LowerDate = source.LowerDate;
            UpperDate = source.UpperDate;
            LowerTime = source.LowerTime;
            UpperTime = source.UpperTime;
            SelectedPeriodIndex = source.SelectedPeriodIndex;
            SelectedOrderIndex = source.SelectedOrderIndex;
            FavoritesOnly = source.FavoritesOnly;
            IsApplied = source.IsApplied;
            foreach (var pair in AdditionalParams.Zip(source.AdditionalParams, (mine, theirs) => (mine, theirs)))
            {
                pair.mine.ParamIndex = pair.theirs.ParamIndex;
                pair.mine.ParamValue = pair.theirs.ParamValue;
            }
        }

        /// <summary>
        /// The filter holds only values; the pages that own filters dispose the ones they replace.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Calls, messages and chats can be narrowed by direction (TypeExtension 1 is incoming,
        /// 2 outgoing); chats and app actions by the app's name.
        /// </summary>
        private static List<BaseFilterParam> CreateAdditionalParams(ActivityType type)
        {
            var list = new List<BaseFilterParam>();
            if (type == ActivityType.Call || type == ActivityType.Message || type == ActivityType.Chat)
            {
                list.Add(new BaseFilterParam
                {
                    ParamIcon = "\uf2b8",
                    ParamName = "Direction",
                    FieldName = nameof(ActivityObject.TypeExtension),
                    ParamValues = new List<string> { AppResources._PeriodName_All, "Incoming", "Outgoing" },
                    FieldValues = new List<object> { null, 1, 2 }
                });
            }
            if (type == ActivityType.Chat || type == ActivityType.AppAction)
            {
                list.Add(new BaseFilterParam { ParamIcon = "\uf1fa", ParamName = "App", FieldName = nameof(ActivityObject.AppName), ParamValue = string.Empty });
            }
            return list;
        }
    }
}
