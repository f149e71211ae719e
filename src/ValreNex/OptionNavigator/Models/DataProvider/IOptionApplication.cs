using System;
using System.Collections.Generic;
using ValreNex.Journal.Models;

namespace ValreNex.OptionNavigator.Models.DataProvider
{
    /// <summary>
    /// The application's services: settings key/values, journal notes, start and shutdown, the current server.
    /// (OptionApplication also streams a bitmap itself, which keeps the interface free of WPF types.)
    /// </summary>
    public interface IOptionApplication
    {
        event Action<List<JournalNote>> JournalNotesRetrieved;
        event Action<Guid> JournalNoteDeleted;
        event Action<Guid> JournalNoteSaved;
        bool StreamingOn { get; }
        event EventHandler ShutdownRequest;
        void AppLoaded();
        void AppUnloaded();
        void UnregisterWithSalmon();
        string GetKeyValue(string key);
        void DeleteKeyValue(string key);
        void SetKeyValue(string key, string value);
        void LogString(string theString);
        string CurrentServer { get; set; }
        void SaveJournalNote(JournalNote note);
        void DeleteJournalNote(Guid guid);
        void LoadNotes(DateTime dateStart, DateTime dateEnd);
        event Action<OrderNote> OrderNoteRetrieved;
        void LoadNoteByOrderId(Guid orderId);
    }
}
