/*
 * Hands out pre-built labels from a shared queue, restyled and filled with formatted values, and
 * flashes them when their numbers change. The public GetCachedCell overloads format a value into
 * text and pass it to the private GetCachedCell. That method takes a label from the queue,
 * creating 5000 more when the queue is empty, and resets its styling. The UpdateLabel overloads
 * compare a new value with the label's remembered OldValue. A rise turns the label green and bold,
 * a fall dark red and bold, and the label joins the update list. A one-second DispatcherTimer
 * counts that list down and restores black normal text. Labels passed to ReturnToCache or
 * UpdateLabel must be ones this cache handed out.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;
using ValreNex.OptionNavigator.Models.MarketInterfaces;

namespace ValreNex.OptionNavigator.Views.MarketControls
{
    /// <summary>
    /// Pre-creates labels in batches because they're slow to create during runtime
    /// </summary>
    public class LabelCache
    {
        /// <summary>
        /// Ticks holds how many more timer ticks the highlight lasts. OldValue holds the last value
        /// shown, boxed. Its runtime type decides whether an UpdateLabel overload compares against
        /// it or treats the call as a first value.
        /// </summary>
        private class CacheLabel : Label
        {
            public int Ticks = 0;
            public object OldValue = null;
        }

        /// <summary>
        /// Built when the class is first used, so the DispatcherTimer attaches to the dispatcher of
        /// the thread that first touches LabelCache. That thread should be the UI thread.
        /// </summary>
        private static LabelCache ms_instance = new LabelCache();
        /// <summary>
        /// Labels ready to hand out, filled in batches of 5000 and refilled by ReturnToCache.
        /// </summary>
        private Queue<CacheLabel> m_qCells = new Queue<CacheLabel>();
        private DispatcherTimer m_timer = new DispatcherTimer();
        /// <summary>
        /// Labels currently highlighted after a change. AddToUpdates keeps each label in it at most
        /// once.
        /// </summary>
        private List<CacheLabel> m_listUpdates = new List<CacheLabel>();

        /// <summary>
        /// Brushes for a rising value (m_brushGT) and a falling value (m_brushLT).
        /// </summary>
        private Brush m_brushGT = Brushes.Green;
        private Brush m_brushLT = Brushes.DarkRed;

        private LabelCache()
        {
            // A one-second interval together with Ticks = 5 makes a highlight last about five
            // seconds.
            m_timer.Interval = new TimeSpan(0, 0, 1);
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_timer.Start();
        }

        public static LabelCache Instance
        {
            get
            {
                return ms_instance;
            }
        }

        /// <summary>
        /// The foreground and borders are set after GetCachedCell, because that call resets them to
        /// black and no border.
        /// </summary>
        public Label GetHeaderLabel(string value, Brush foreground)
        {
            Label label = GetCachedCell(value, Brushes.Transparent, HorizontalAlignment.Center);
            label.BorderBrush = Brushes.Gray;
            label.BorderThickness = new Thickness(1, 0, 1, 0);
            label.Foreground = foreground;
            return label;
        }

        public Label GetEmptyCachedCell(Brush background = null, HorizontalAlignment alignment = HorizontalAlignment.Right)
        {
            return GetCachedCell("", background, alignment);
        }

        public Label GetCachedCell(double value, Brush background = null, HorizontalAlignment alignment = HorizontalAlignment.Right)
        {
            // Zero and NaN show as an empty cell, but the number is still stored as OldValue. A
            // later UpdateLabel therefore compares against it, so 0 followed by 5 flashes green.
            if (value == 0.0 || Double.IsNaN(value))
            {
                return GetCachedCell("", background, alignment, value);
            }
            // The custom format ".00" gives no leading zero and rounds to two places: 0.5 becomes
            // ".50" and 12.345 becomes "12.35", using the current culture's decimal separator.
            return GetCachedCell(value.ToString(".00"), background, alignment, value);
        }
        
        public Label GetCachedCell(double value, PriceFormat priceFormat, Brush background = null, HorizontalAlignment alignment = HorizontalAlignment.Right)
        {
            // The NaN test runs before the decimal cast, so NaN never reaches the conversion.
            if (value == 0.0 || Double.IsNaN(value))
            {
                return GetCachedCell("", background, alignment, value);
            }
            return GetCachedCell(priceFormat.FormatPrice((decimal)value), background, alignment, value);
        }


        public Label GetCachedCell(int value, Brush background = null, HorizontalAlignment alignment = HorizontalAlignment.Right)
        {
            if (value == 0)
            {
                return GetCachedCell("", background, alignment, value);
            }
            return GetCachedCell(value.ToString(), background, alignment, value);
        }

        public Label GetCachedCell(decimal value, PriceFormat priceFormat, Brush background = null, HorizontalAlignment alignment = HorizontalAlignment.Right)
        {
            if (value == (decimal)0.0)
            {
                return GetCachedCell("", background, alignment, value);
            }
            return GetCachedCell(priceFormat.FormatPrice(value), background, alignment, value);
        }

        /// <summary>
        /// OldValue is null here, so the first UpdateLabel on this label takes the no-highlight
        /// path.
        /// </summary>
        public Label GetCachedCell(string value, Brush background = null, HorizontalAlignment alignment = HorizontalAlignment.Right)
        {
            return GetCachedCell(value, background, alignment, null);
        }

        /// <summary>
        /// Centred, with the border applied after the pooled reset has cleared it.
        /// </summary>
        public Label GetCachedCell(string value, Brush background, Thickness borderThickness, Brush borderBrush)
        {
            Label label = GetCachedCell(value, background, HorizontalAlignment.Center);
            label.BorderThickness = borderThickness;
            label.BorderBrush = borderBrush;
            return label;
        }

        /// <summary>
        /// Return a label to the cache when finished with it. This can help keep the cache from running out of labels.
        /// </summary>
        /// <param name="label">The label to return. It will be removed from any parents, so be sure and do that first.</param>
        public void ReturnToCache(Label label)
        {
            try
            {
                CacheLabel cacheLabel = label as CacheLabel;
                // Enqueuing does not detach the label from its parent or take it off the update
                // list. If the label is reissued while still lit, the timer handles it as the
                // existing Ticks < 0 case.
                m_qCells.Enqueue(cacheLabel);
            }
            catch (InvalidCastException ex)
            {
                throw new InvalidCastException("A label not created by the cache was attempted to be used with the cache.", ex);
            }
        }

        /// <summary>
        /// Updates the label with the value, assuming it's a non-formatted string, such as a symbol or direction. 
        /// This will replace the current content, so all those properties will be lost forever.
        /// </summary>
        /// <param name="label">The label to be updated.</param>
        /// <param name="value">The string to update the label to.</param>
        public void UpdateLabel(Label label, string value)
        {
            // Only the content changes: OldValue, Ticks and the highlight are left as they are.
            label.Content = value;
        }

        /// <summary>
        /// Updates the label with the passed in value. This will replace the current content, 
        /// so all those properties will be lost forever.
        /// </summary>
        /// <param name="label">The label to be updated.</param>
        /// <param name="value">The integer value to update the label to.</param>
        /// <param name="bDisplayZero">If this is true, it will display "0" rather than the default of an empty string.</param>
        public void UpdateLabel(Label label, int value, bool bDisplayZero = false)
        {
            try
            {
                CacheLabel cacheLabel = label as CacheLabel;
                // The int path runs only if the stored value is a boxed int. A label created from
                // a double or a string falls into the else branch: its value is recorded and
                // nothing flashes.
                if (cacheLabel.OldValue is int)
                {
                    int old = (int)cacheLabel.OldValue;
                    // An unchanged value does nothing, so an active highlight is neither renewed
                    // nor cut short.
                    if (value != old)
                    {
                        if (value > old)
                        {
                            label.Foreground = m_brushGT;
                            cacheLabel.FontWeight = FontWeights.Bold;
                        }
                        else if (value < old)
                        {
                            label.Foreground = m_brushLT;
                            cacheLabel.FontWeight = FontWeights.Bold;
                        }
                        // Example: old 10, new 12 gives green bold text, Ticks 5 and content "12".
                        // The timer then counts 4, 3, 2, 1, 0 and restores black. A further change
                        // before then sets Ticks back to 5.
                        cacheLabel.Ticks = 5;
                        cacheLabel.OldValue = value;
                        if (value == 0 && !bDisplayZero)
                        {
                            label.Content = "";
                        }
                        else
                        {
                            label.Content = value.ToString();
                        }

                        AddToUpdates(cacheLabel);
                    }
                }
                else
                {
                    cacheLabel.OldValue = value;
                    if (value == 0 && !bDisplayZero)
                    {
                        label.Content = "";
                    }
                    else
                    {
                        label.Content = value.ToString();
                    }
                }
            }
            catch (InvalidCastException ex)
            {
                throw new InvalidCastException("A label not created by the cache was attempted to be used with the cache.", ex);
            }
        }

        /// <summary>
        /// Updates the label with the passed in value. This will replace the current content, so all those properties will be lost forever.
        /// </summary>
        /// <param name="label">The label to be updated.</param>
        /// <param name="value">The double value to update the label to. The label will be formatted with 2 decimal places.</param>
        /// <param name="priceFormat">The priceFormat to apply. If null, the number will be formatted with two decimal places.</param>
        /// <param name="bDisplayZero">If this is true, it will display "0" rather than the default of an empty string.</param>
        public void UpdateLabel(Label label, double value, PriceFormat priceFormat = null, bool bDisplayZero = false)
        {
            try
            {
                CacheLabel cacheLabel = label as CacheLabel;
                if (cacheLabel.OldValue is double)
                {
                    double old = (double)cacheLabel.OldValue;
                    // NaN compares unequal to everything and is neither greater nor less. A change
                    // to or from NaN therefore keeps the current colour, but it still resets Ticks
                    // and joins the update list.
                    if (value != old)
                    {
                        if (value > old)
                        {
                            cacheLabel.Foreground = m_brushGT;
                            cacheLabel.FontWeight = FontWeights.Bold;
                        }
                        else if (value < old)
                        {
                            cacheLabel.Foreground = m_brushLT;
                            cacheLabel.FontWeight = FontWeights.Bold;
                        }
                        cacheLabel.Ticks = 5;
                        cacheLabel.OldValue = value;
                        if (Double.IsNaN(value) || (value == 0 && !bDisplayZero))
                        {
                            cacheLabel.Content = "";
                        }
                        else if (priceFormat == null)
                        {
                            cacheLabel.Content = value.ToString(".00");
                        }
                        else
                        {
                            cacheLabel.Content = priceFormat.FormatPrice((decimal)value);
                        }

                        AddToUpdates(cacheLabel);
                    }
                }
                else
                {
                    cacheLabel.OldValue = value;
                    if (Double.IsNaN(value) || (value == 0 && !bDisplayZero))
                    {
                        cacheLabel.Content = "";
                    }
                    else if (priceFormat == null)
                    {
                        cacheLabel.Content = value.ToString(".00");
                    }
                    else
                    {
                        cacheLabel.Content = priceFormat.FormatPrice((decimal)value);
                    }
                }
            }
            catch (InvalidCastException ex)
            {
                throw new InvalidCastException("A label not created by the cache was attempted to be used with the cache.", ex);
            }
        }


        /// <summary>
        /// Unlike the double overload, priceFormat is required here, because FormatPrice is called
        /// on it directly.
        /// </summary>
        public void UpdateLabel(Label label, decimal value, PriceFormat priceFormat, bool bDisplayZero = false)
        {
            try
            {
                CacheLabel cacheLabel = label as CacheLabel;
                if (cacheLabel.OldValue is decimal)
                {
                    decimal old = (decimal)cacheLabel.OldValue;
                    if (value != old)
                    {
                        if (value > old)
                        {
                            cacheLabel.Foreground = m_brushGT;
                            cacheLabel.FontWeight = FontWeights.Bold;
                        }
                        else if (value < old)
                        {
                            cacheLabel.Foreground = m_brushLT;
                            cacheLabel.FontWeight = FontWeights.Bold;
                        }
                        cacheLabel.Ticks = 5;
                        cacheLabel.OldValue = value;
                        if (value == (decimal)0 && !bDisplayZero)
                        {
                            cacheLabel.Content = "";
                        }
                        else
                        {
                            cacheLabel.Content = priceFormat.FormatPrice(value);
                        }

                        AddToUpdates(cacheLabel);
                    }
                }
                else
                {
                    cacheLabel.OldValue = value;
                    if (value == (decimal)0 && !bDisplayZero)
                    {
                        cacheLabel.Content = "";
                    }
                    else
                    {
                        cacheLabel.Content = priceFormat.FormatPrice(value);
                    }
                }
            }
            catch (InvalidCastException ex)
            {
                throw new InvalidCastException("A label not created by the cache was attempted to be used with the cache.", ex);
            }
        }

        private void AddToUpdates(CacheLabel label)
        {
            // Contains is a linear search of the update list. The check stops a label being
            // counted down twice per tick.
            if (!m_listUpdates.Contains(label)) m_listUpdates.Add(label);
        }

        private Label GetCachedCell(string value, Brush background, HorizontalAlignment alignment, 
            object oldValue)
        {
            // Label creation is the slow part, so it happens in one batch of 5000 whenever the
            // queue runs dry.
            if (m_qCells.Count == 0)
            {
                // We ran out of cached labels, so let's create some more
                for (int i = 0; i < 5000; i++)
                {
                    CacheLabel label = new CacheLabel();
                    // Padding, stretch and font size are set only at creation and are not reset on
                    // reuse, so any changes a caller makes to them persist when the label is
                    // handed out again.
                    label.Padding = new Thickness(4.0);
                    label.HorizontalAlignment = HorizontalAlignment.Stretch;
                    label.Foreground = Brushes.Black;
                    label.FontSize = SystemFonts.CaptionFontSize + 2;
                    m_qCells.Enqueue(label);
                }
            }
            CacheLabel lab = m_qCells.Dequeue();
            // Every per-use property is reset, so a label coming back through ReturnToCache
            // carries none of its previous borders, colours, highlight or value.
            lab.HorizontalContentAlignment = alignment;
            lab.BorderThickness = new Thickness(0);
            lab.BorderBrush = null;
            lab.Background = background;
            lab.Foreground = Brushes.Black;
            lab.FontWeight = FontWeights.Normal;
            lab.Content = value;
            lab.OldValue = oldValue;
            lab.Ticks = 0;

            return lab;
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Finished labels are collected first and removed afterwards, because removing
                // from m_listUpdates inside its own foreach would throw.
                List<CacheLabel> removeList = new List<CacheLabel>();
                foreach (CacheLabel label in m_listUpdates)
                {
                    label.Ticks--;
                    // Reaching exactly zero means the highlight has run its course, so the default
                    // styling is restored.
                    if (label.Ticks == 0)
                    {
                        label.Foreground = Brushes.Black;
                        label.FontWeight = FontWeights.Normal;
                        removeList.Add(label);
                    }
                    else if (label.Ticks < 0)
                    {
                        // A reissued cell keeps its new styling and only leaves the list.
                        removeList.Add(label);
                    }
                }
                foreach (CacheLabel label in removeList)
                {
                    m_listUpdates.Remove(label);
                }
            }
            catch (Exception ee)
            {
                // Errors are logged rather than rethrown, so the timer keeps ticking.
                Log.Error(ee);
            }
        }
    }
}
