using System;

namespace ValreNex.Models.DataManager
{
    /// <summary>
    /// A trade tick: when, at what price and how many.
    /// </summary>
    [Serializable]
    public class xTick
    {
        public DateTime time;
        public double value;
        public long size;
    }
}
