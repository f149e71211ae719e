using System;

namespace ValreNex.Journal.Models
{
    /// <summary>
    /// A journal note on an order: the trade and what the trader thought of it.
    /// </summary>
    [Serializable]
    public class OrderNote : JournalNote
    {
        public OrderNote()
        {
            NoteCategory = noteCategory.OrderNote;
        }

        public Guid OrderID { get; set; }
        public string Account { get; set; }
        public string BuySell { get; set; }
        public string Price { get; set; }
        public int Shares { get; set; }
        public string SymbolText { get; set; }
        public tradeType TradeType { get; set; }
        public int FeelingNum { get; set; }
        public string FeelingString { get; set; }
        public string WhatString { get; set; }
        public string WhyString { get; set; }
    }
}
