using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A list kept in the order of its comparison: an item added goes after the items that sort
    /// before it or equal to it. It tells its observers of a change when asked to.
    /// </summary>
    public class SOLBENIASortedObservableList<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        private readonly List<T> m_items = new List<T>();
        private readonly Comparison<T> m_comparison;

        public SOLBENIASortedObservableList(Comparison<T> comparison)
        {
            m_comparison = comparison;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count
        {
            get { return m_items.Count; }
        }

        public T this[int index]
        {
            get { return m_items[index]; }
        }

        /// <summary>
        /// Adds the item in its place; notify raises CollectionChanged.
        /// </summary>
        public void Add(T item, bool notify)
        {
            int index = m_items.FindIndex(known => m_comparison(known, item) > 0);
            if (index < 0)
            {
                index = m_items.Count;
            }
            m_items.Insert(index, item);
            if (notify && CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
        }

        public void Clear(bool notify)
        {
            m_items.Clear();
            if (notify && CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
