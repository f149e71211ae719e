/*
 * Saves three journal notes through one TradeNavigatorSvc on a fresh folder, then reads them back
 * through a second service on the same folder. This proves the load comes from what was stored,
 * not from the first instance. The test then connects JournalController to that second service
 * through its request-all event and retrieval callback. It checks that a keyword search finds
 * notes across every date, and that an account term narrows the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OptionsNavigator.Tests.DataService;
using ValreNex.Journal.Controllers;
using ValreNex.Journal.Models;
using ValreNex.OptionNavigator.Controllers.TradeNavigator;
using Xunit;

namespace OptionsNavigator.Tests.Controllers
{
    /// <summary>Journal notes kept by the data service and found by the journal's controller.</summary>
    public class JournalTests
    {
        [Fact]
        public void SavedNotesComeBackByTheirDayAndTheSearchFindsTheirWords()
        {
            string folder = DataServiceTests.NewFolder();
            var order = new OrderNote { NoteTitle = "Buy 2 XYZ calls", NoteText = "Breakout above resistance", Account = "SIM0001", NoteDate = DateTime.Today.AddHours(10), NoteCategory = noteCategory.OrderNote };
            var plain = new JournalNote { NoteTitle = "Pre-market", NoteText = "Gap down expected", NoteDate = DateTime.Today.AddHours(8), NoteCategory = noteCategory.PreMarket };
            // Dated yesterday, so the load for today leaves this note out, while the search over
            // all dates must find it.
            var yesterday = new JournalNote { NoteTitle = "Old", NoteText = "Breakout", NoteDate = DateTime.Today.AddDays(-1) };
            TradeNavigatorSvc service = DataServiceTests.NewService(folder);
            var saved = new List<Guid>();
            // The test expects this event once per save, so three times.
            service.JournalNoteSaved += id => saved.Add(id);
            service.SaveJournalNote(order);
            service.SaveJournalNote(plain);
            service.SaveJournalNote(yesterday);

            List<JournalNote> loaded = null;
            TradeNavigatorSvc again = DataServiceTests.NewService(folder);
            again.JournalNotesRetrieved += notes => loaded = notes;
            // Both bounds are the current time, yet the test expects both notes dated today at
            // 8:00 and 10:00 to come back.
            again.LoadNotes(DateTime.Now, DateTime.Now);

            Assert.Equal(3, saved.Count);
            Assert.Equal(new[] { order.NoteID, plain.NoteID }.OrderBy(g => g), loaded.Select(n => n.NoteID).OrderBy(g => g));
            // Only the OrderNote carries an Account, and it must survive the round trip as its own
            // type.
            Assert.Equal("SIM0001", loaded.OfType<OrderNote>().Single().Account);

            // As JournalMgr joins them: a search asks for every saved note, which come back as notes loaded.
            JournalController controller = JournalController.Instance;
            EventHandler all = (s, e) => again.LoadNotes(DateTime.MinValue, DateTime.MaxValue);
            controller.oJournalRequestAllNotes += all;
            // Retrieved notes go into the controller's callback, and that callback fills
            // searchResults.
            again.JournalNotesRetrieved += notes => controller.RequestNotesByDateCallback(notes, false);
            // The search is expected to return all three notes: "Breakout" appears in the order
            // note and in yesterday's note, and "Gap" appears in the plain note. Matching must
            // therefore ignore case and the leading space.
            controller.SearchNotes(new Dictionary<string, string[]> { { "keywords", new[] { "BREAKOUT", " GAP" } } });
            List<Guid> found = controller.searchResults.Select(n => n.NoteID).ToList();
            // Adding the account term keeps only the order note, the one note whose Account is
            // SIM0001.
            controller.SearchNotes(new Dictionary<string, string[]> { { "keywords", new[] { "BREAKOUT" } }, { "account", new[] { "SIM0001" } } });
            controller.oJournalRequestAllNotes -= all;

            Assert.Equal(new[] { order.NoteID, plain.NoteID, yesterday.NoteID }.OrderBy(g => g), found.OrderBy(g => g));
            Assert.Equal(order.NoteID, controller.searchResults.Single().NoteID);
        }
    }
}
