/*
 * Keeps notes on disk only and caches nothing. Save writes a note's fields as XML, adding an Order
 * element for an OrderNote, plus its picture when there is one. Load reads every .xml back through
 * Read, then filters with the caller's predicate and sorts by date. Delete removes every file
 * named with the id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ValreNex.Journal.Models;

namespace ValreNex.OptionNavigator.Controllers.TradeNavigator
{
    /// <summary>
    /// The journal's notes as files of a folder: "&lt;id&gt;.xml" for a note's fields and
    /// "&lt;id&gt;.jpg" for its picture.
    /// </summary>
    public class JournalStore
    {
        private readonly string m_folder;

        public JournalStore(string folder)
        {
            m_folder = folder;
            Directory.CreateDirectory(folder);
        }

        public void Save(JournalNote note)
        {
            // The date is written in the round-trip "o" format and read back with RoundtripKind,
            // so its Kind and full precision survive.
            XElement xml = new XElement("Note",
                new XAttribute("Id", note.NoteID),
                new XAttribute("Date", note.NoteDate.ToString("o", CultureInfo.InvariantCulture)),
                new XAttribute("Category", note.NoteCategory),
                new XElement("Title", note.NoteTitle),
                new XElement("Text", note.NoteText));
            OrderNote order = note as OrderNote;
            if (order != null)
            {
                // Null strings are written as empty attributes, so after a Load they come back as
                // empty strings rather than null.
                xml.Add(new XElement("Order",
                    new XAttribute("OrderID", order.OrderID),
                    new XAttribute("Account", order.Account ?? string.Empty),
                    new XAttribute("BuySell", order.BuySell ?? string.Empty),
                    new XAttribute("Price", order.Price ?? string.Empty),
                    new XAttribute("Shares", order.Shares),
                    new XAttribute("SymbolText", order.SymbolText ?? string.Empty),
                    new XAttribute("TradeType", order.TradeType),
                    new XAttribute("FeelingNum", order.FeelingNum),
                    new XAttribute("FeelingString", order.FeelingString ?? string.Empty),
                    new XAttribute("WhatString", order.WhatString ?? string.Empty),
                    new XAttribute("WhyString", order.WhyString ?? string.Empty)));
            }
            xml.Save(Path.Combine(m_folder, note.NoteID + ".xml"));
            if (note.ImageData != null)
            {
                // Rewinds first so the whole picture is copied even if the stream was read before;
                // the stream is left at its end.
                note.ImageData.Position = 0;
                using (FileStream image = File.Create(Path.Combine(m_folder, note.NoteID + ".jpg")))
                {
                    note.ImageData.CopyTo(image);
                }
            }
        }

        public void Delete(Guid noteID)
        {
            // The pattern matches any extension for the id, so the .xml and the .jpg both go. An
            // id with no files is a no-op.
            foreach (string file in Directory.GetFiles(m_folder, noteID + ".*"))
            {
                File.Delete(file);
            }
        }

        public List<JournalNote> Load(Func<JournalNote, bool> wanted)
        {
            // Every file is read before the predicate runs, so one file that fails to parse fails
            // the whole Load. Notes with the same date keep their file-listing order.
            return Directory.GetFiles(m_folder, "*.xml").Select(Read).Where(wanted).OrderBy(note => note.NoteDate).ToList();
        }

        private JournalNote Read(string file)
        {
            XElement xml = XElement.Load(file);
            XElement order = xml.Element("Order");
            // An Order element is what makes the note come back as an OrderNote, matching how Save
            // wrote it.
            JournalNote note = order == null ? new JournalNote() : new OrderNote
            {
                OrderID = (Guid)order.Attribute("OrderID"),
                Account = (string)order.Attribute("Account"),
                BuySell = (string)order.Attribute("BuySell"),
                Price = (string)order.Attribute("Price"),
                Shares = (int)order.Attribute("Shares"),
                SymbolText = (string)order.Attribute("SymbolText"),
                TradeType = (tradeType)Enum.Parse(typeof(tradeType), (string)order.Attribute("TradeType")),
                FeelingNum = (int)order.Attribute("FeelingNum"),
                FeelingString = (string)order.Attribute("FeelingString"),
                WhatString = (string)order.Attribute("WhatString"),
                WhyString = (string)order.Attribute("WhyString")
            };
            note.NoteID = (Guid)xml.Attribute("Id");
            note.NoteDate = DateTime.Parse((string)xml.Attribute("Date"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            note.NoteCategory = (noteCategory)Enum.Parse(typeof(noteCategory), (string)xml.Attribute("Category"));
            note.NoteTitle = (string)xml.Element("Title");
            note.NoteText = (string)xml.Element("Text");
            string image = Path.ChangeExtension(file, ".jpg");
            if (File.Exists(image))
            {
                // The bytes are copied into memory, so no file handle stays open and the .jpg can
                // be deleted while the note is in use.
                note.ImageData = new MemoryStream(File.ReadAllBytes(image));
            }
            return note;
        }
    }
}
