using System.Collections;
using Xtension;

namespace RenteRo
{
    /// <summary>
    /// One type-specific criterion of an activity filter, matched against the ActivityObject
    /// property FieldName. A text criterion edits ParamValue; a picker criterion picks
    /// ParamIndex in ParamValues, whose index 0 means any value and whose other indexes match
    /// FieldValues at the same index.
    /// </summary>
    public class BaseFilterParam : ObservableObject
    {
        private int _paramIndex;
        private object _paramValue;

        public string ParamIcon { get; set; }

        public string ParamName { get; set; }

        public string FieldName { get; set; }

        public IList ParamValues { get; set; }

        public IList FieldValues { get; set; }

        public int ParamIndex
        {
            get => _paramIndex;
            set => SetProperty(ref _paramIndex, value);
        }

        public object ParamValue
        {
            get => _paramValue;
            set => SetProperty(ref _paramValue, value);
        }

        /// <summary>
        /// The value the field must have, or null when the criterion is not set.
        /// </summary>
        public object FilterValue
        {
            get
            {
                if (ParamValues != null)
                    return ParamIndex > 0 && ParamIndex < FieldValues.Count ? FieldValues[ParamIndex] : null;
                return string.IsNullOrEmpty(ParamValue as string) ? null : ParamValue;
            }
        }

        /// <summary>
        /// The criterion's value as the filter's description shows it.
        /// </summary>
        public string ValueText => ParamValues != null ? ParamValues[ParamIndex]?.ToString() : ParamValue as string;
    }
}
