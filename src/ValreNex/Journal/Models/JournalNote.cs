using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace ValreNex.Journal.Models
{
    /// <summary>
    /// A note of the trading journal, with an optional picture (its encoded bytes and its image).
    /// </summary>
    [Serializable]
    public class JournalNote
    {
        // Kept as an object so that a note can be made where WPF is not loaded (the store, the tests).
        [NonSerialized]
        private object m_imageSource;

        public JournalNote()
        {
            NoteID = Guid.NewGuid();
            NoteDate = DateTime.Now;
            NoteTitle = string.Empty;
            NoteText = string.Empty;
        }

        public Guid NoteID { get; set; }
        public DateTime NoteDate { get; set; }
        public noteCategory NoteCategory { get; set; }
        public string NoteTitle { get; set; }
        public string NoteText { get; set; }

        [XmlIgnore]
        public Stream ImageData { get; set; }

        [XmlIgnore]
        public BitmapSource ImageSource
        {
            get { return (BitmapSource)m_imageSource; }
            set { m_imageSource = value; }
        }
    }
}
