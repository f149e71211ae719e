using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ValreNex.Journal.Models;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.Journal.Controllers
{
    /// <summary>
    /// The journal's notes on the view side. Its o… events ask the program (JournalMgr) to load,
    /// save and delete notes; the program answers through the …Callback methods, and the i… events
    /// tell the journal's views.
    /// </summary>
    public class JournalController
    {
        private static readonly JournalController s_instance = new JournalController();
        private Dictionary<string, string[]> m_search;

        private JournalController()
        {
            customerNotes = new List<JournalNote>();
            notesByDate = new List<JournalNote>();
            searchResults = new List<JournalNote>();
        }

        public static JournalController Instance
        {
            get { return s_instance; }
        }

        public event SingleEventArgHandler<JournalNote> oJournalSaveNote;
        public event SingleEventArgHandler<Guid> oJournalDeleteNote;
        public event SingleEventArgHandler<DateTime> oJournalRequestNotesByDate;
        public event EventHandler oJournalRequestAllNotes;
        public event SingleEventArgHandler<Stream> oJournalRequestUiElementForImage;

        public event SingleEventArgHandler<JournalNote> iStartNewOrderNote;
        public event SingleEventArgHandler<bool> iSaveNoteResponse;
        public event SingleEventArgHandler<bool> iUpdateNoteResponse;
        public event SingleEventArgHandler<bool> iDeleteNoteResponse;
        public event EventHandler iHaveSearchResults;
        public event SingleEventArgHandler<List<JournalNote>> iHaveNotesForDate;
        public event SingleEventArgHandler<object> iUIElementForImageResponse;

        /// <summary>
        /// Every note loaded so far.
        /// </summary>
        public List<JournalNote> customerNotes { get; private set; }

        /// <summary>
        /// The notes of the date last loaded.
        /// </summary>
        public List<JournalNote> notesByDate { get; private set; }

        public List<JournalNote> searchResults { get; private set; }

        public void LoadCustomerNotesByDate(DateTime date)
        {
            FireEvent.FireSingleEventArg(oJournalRequestNotesByDate, this, date);
        }

        /// <summary>
        /// The notes of a date came: they are the notes by date (added to them with append) and
        /// join the customer's notes. While a search waits, the notes are every saved note, and
        /// the search runs over them.
        /// </summary>
        public void RequestNotesByDateCallback(List<JournalNote> notes, bool append)
        {
            Dictionary<string, string[]> search = m_search;
            m_search = null;
            if (search != null)
            {
                notes.ForEach(note => Keep(customerNotes, note));
                Search(search);
                return;
            }
            if (!append)
            {
                notesByDate.Clear();
            }
            foreach (JournalNote note in notes)
            {
                Keep(notesByDate, note);
                Keep(customerNotes, note);
            }
            FireEvent.FireSingleEventArg(iHaveNotesForDate, this, notes);
        }

        public void SaveNote(JournalNote note)
        {
            Keep(customerNotes, note);
            FireEvent.FireSingleEventArg(oJournalSaveNote, this, note);
        }

        public void SaveNoteCallback(Guid noteId, bool saved)
        {
            FireEvent.FireSingleEventArg(iSaveNoteResponse, this, saved);
        }

        public void DeleteNote(Guid noteId)
        {
            FireEvent.FireSingleEventArg(oJournalDeleteNote, this, noteId);
        }

        public void DeleteNoteCallback(Guid noteId, bool deleted)
        {
            if (deleted)
            {
                customerNotes.RemoveAll(n => n.NoteID == noteId);
                notesByDate.RemoveAll(n => n.NoteID == noteId);
                searchResults.RemoveAll(n => n.NoteID == noteId);
            }
            FireEvent.FireSingleEventArg(iDeleteNoteResponse, this, deleted);
        }

        /// <summary>
        /// Opens a new note for an order just placed.
        /// </summary>
        public void StartNewOrderNote(OrderNote note)
        {
            FireEvent.FireSingleEventArg(iStartNewOrderNote, this, (JournalNote)note);
        }

        public void UIElementForImageCallback(object element)
        {
            FireEvent.FireSingleEventArg(iUIElementForImageResponse, this, element);
        }

        /// <summary>
        /// Searches every saved note: the program is asked for them all and the search runs when
        /// they come (over the notes loaded so far when nothing answers).
        /// </summary>
        public void SearchNotes(Dictionary<string, string[]> parameters)
        {
            if (oJournalRequestAllNotes == null)
            {
                Search(parameters);
                return;
            }
            m_search = parameters;
            FireEvent.FireEventHandler(oJournalRequestAllNotes, this, EventArgs.Empty);
        }

        /// <summary>
        /// The customer's notes that match the search: "keywords" (any of them in the title or the
        /// text, ignoring case), "dates" (from, to), "account" and "tradeType" (order notes).
        /// </summary>
        private void Search(Dictionary<string, string[]> parameters)
        {
            IEnumerable<JournalNote> found = customerNotes;
            string[] values;
            if (parameters.TryGetValue("keywords", out values))
            {
                string[] keywords = values.Select(k => k.Trim().ToUpperInvariant()).Where(k => k.Length > 0).ToArray();
                found = found.Where(n => keywords.Any(k => ((n.NoteTitle ?? string.Empty) + " " + (n.NoteText ?? string.Empty)).ToUpperInvariant().Contains(k)));
            }
            if (parameters.TryGetValue("dates", out values))
            {
                DateTime from = DateTime.Parse(values[0], CultureInfo.CurrentCulture).Date;
                DateTime to = DateTime.Parse(values[1], CultureInfo.CurrentCulture).Date;
                found = found.Where(n => n.NoteDate.Date >= from && n.NoteDate.Date <= to);
            }
            if (parameters.TryGetValue("account", out values))
            {
                string account = values[0];
                found = found.Where(n => n is OrderNote && ((OrderNote)n).Account == account);
            }
            if (parameters.TryGetValue("tradeType", out values))
            {
                string type = values[0];
                found = found.Where(n => n is OrderNote && ((OrderNote)n).TradeType.ToString() == type);
            }
            searchResults = found.ToList();
            FireEvent.FireEventHandler(iHaveSearchResults, this, EventArgs.Empty);
        }

        private static void Keep(List<JournalNote> notes, JournalNote note)
        {
            notes.RemoveAll(n => n.NoteID == note.NoteID);
            notes.Add(note);
        }
    }
}
