using System;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// The values of a period: its time and its data points (by eDatapoints for price bars).
    /// </summary>
    [Serializable]
    public class Bar<T>
    {
        public Bar(DateTime time, T[] data)
        {
            Time = time;
            Data = data;
        }

        public DateTime Time { get; set; }
        public T[] Data { get; set; }
    }
}
