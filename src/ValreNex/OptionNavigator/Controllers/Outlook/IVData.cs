using System;
using System.Globalization;

namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// A spread's implied volatility (a fraction), when its legs have one; results sort by it, the
    /// ones without a value first.
    /// </summary>
    public class IVData : IComparable
    {
        public bool IsIVValue { get; set; }
        public double IVValue { get; set; }

        public int CompareTo(object obj)
        {
            IVData other = obj as IVData;
            if (other == null)
            {
                return 1;
            }
            return IsIVValue != other.IsIVValue ? IsIVValue.CompareTo(other.IsIVValue) : IVValue.CompareTo(other.IVValue);
        }

        public override string ToString()
        {
            return IsIVValue ? IVValue.ToString("P2", CultureInfo.CurrentCulture) : "No Data";
        }
    }
}
