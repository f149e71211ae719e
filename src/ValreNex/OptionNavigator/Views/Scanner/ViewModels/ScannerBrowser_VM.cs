/*
 * Keeps the scan rows shown by the scanner browser in one shared Rows collection. Load fills it
 * from saved scan files and falls back to AddNewScan when nothing was read, AddNewScan appends an
 * unsaved scan under a numbered name, and RemoveScan drops a row and deletes its file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Views.Scanner.ViewModels
{
    internal class ScannerBrowser_VM
    {

        public ObservableCollection<ScannerBrowserRow> Rows { get { return m_colRows; } }

        public void AddNewScan()
        {
            try
            {
                Scan scan = new Scan("New Scan - ");
                bool bIncrement = true;
                int count = 0;
                // Tries suffixes 1, 2, 3 and so on until no row's name equals the base name plus
                // that number. For example, with rows named base+1 and base+2, the checks for 1
                // and 2 each find a match and the loop ends with count 3.
                while (bIncrement)
                {
                    bIncrement = false;
                    count++;
                    foreach (ScannerBrowserRow bRow in Rows)
                    {
                        if (bRow.Scan.Name == (scan.Name + count))
                        {
                            bIncrement = true;
                            break;
                        }
                    }
                }
                scan.Name = scan.Name + count.ToString();
                Rows.Add(new ScannerBrowserRow(scan));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void Load()
        {
            try
            {
                // Every file with an .xml extension in this folder is read as a scan, and one that
                // does not read is left out; a missing folder throws and is only logged, leaving
                // the list unchanged.
                string strcSaveDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ValreNex\\OptionsNavigator\\Scans";
                foreach (string strFile in Directory.GetFiles(strcSaveDir, "*.xml"))
                {
                    ScannerBrowserRow row = new ScannerBrowserRow();
                    row.Load(strFile);
                    if (row.Scan != null)
                        Rows.Add(row);
                }
                // With no rows after reading, one new scan is added so the browser starts with a
                // row.
                if (Rows.Count == 0)
                {
                    AddNewScan();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void RemoveScan(ScannerBrowserRow row)
        {
            try
            {
                // Removes the row from the list before deleting its file. Delete catches and logs
                // its own errors, so a failed file deletion still leaves the row removed.
                Rows.Remove(row);
                row.Delete();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #region Member Variables
        private ObservableCollection<ScannerBrowserRow> m_colRows = new ObservableCollection<ScannerBrowserRow>();
        #endregion
    }
}
