using System;
using System.Globalization;

namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// A spread's expected profit at expiration, when it could be worked out; results sort by it,
    /// the ones without a value first.
    /// </summary>
    public class ExpectedResultData : IComparable
    {
        public bool IsExpectedResultValue { get; set; }
        public decimal ExpectedResultValue { get; set; }

        public int CompareTo(object obj)
        {
            ExpectedResultData other = obj as ExpectedResultData;
            if (other == null)
            {
                return 1;
            }
            return IsExpectedResultValue != other.IsExpectedResultValue ? IsExpectedResultValue.CompareTo(other.IsExpectedResultValue) : ExpectedResultValue.CompareTo(other.ExpectedResultValue);
        }

        public override string ToString()
        {
            return IsExpectedResultValue ? ExpectedResultValue.ToString("C", CultureInfo.CurrentCulture) : "No Data";
        }
    }
}
