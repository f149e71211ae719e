/*
 * Holds a saved scan's settings as settable properties; only Name, LastRun and IsChanged raise
 * PropertyChanged, on every set even to the same value. A new scan gets a default strategy, empty
 * filter and symbol lists, an empty group id, a limit of 50 results and its creation time in local
 * time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ValreNex.OptionNavigator.Models.MarketClasses
{
    /// <summary>
    /// A saved scan: its strategy and filters over a symbol group (or its own symbols), kept as XML.
    /// </summary>
    [Serializable]
    public class Scan : INotifyPropertyChanged
    {
        private string m_name;
        private bool m_isChanged;
        private DateTime m_lastRun;

        public Scan()
            : this(string.Empty)
        {
        }

        public Scan(string name)
        {
            m_name = name;
            Strategy = new ScanStrategy();
            Filters = new List<Filter>();
            Symbols = new List<string>();
            GroupId = string.Empty;
            MaxResults = 50;
            Created = DateTime.Now;
        }

        /// <summary>
        /// The event's backing field is not serialized, so binary serialization does not write the
        /// subscribers along with the scan.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                OnPropertyChanged("Name");
            }
        }

        public ScanStrategy Strategy { get; set; }
        public List<Filter> Filters { get; set; }
        public List<string> Symbols { get; set; }
        public string GroupId { get; set; }
        public int MaxResults { get; set; }
        public DateTime Created { get; set; }

        public DateTime LastRun
        {
            get { return m_lastRun; }
            set
            {
                m_lastRun = value;
                OnPropertyChanged("LastRun");
            }
        }

        /// <summary>
        /// Not written to XML, so a scan read back from XML starts with IsChanged false.
        /// </summary>
        [XmlIgnore]
        public bool IsChanged
        {
            get { return m_isChanged; }
            set
            {
                m_isChanged = value;
                OnPropertyChanged("IsChanged");
            }
        }

        /// <summary>
        /// Reads the handler into a local once, so a handler removed between the null check and the
        /// call cannot make the call fail on null.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
