using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.Models.MarketClasses;

namespace ValreNex.OptionNavigator.Views.Scanner.ViewModels
{
    /// <summary>
    /// This is the view model class for each row of the scanner browser
    /// </summary>
    public class ScannerBrowserRow : INotifyPropertyChanged
    {
        #region Constructors
        public ScannerBrowserRow()
        {
        }
        /// <summary>
        /// Routes through the Scan setter so the row subscribes to the scan's change notifications.
        /// </summary>
        public ScannerBrowserRow(Scan scan)
            : this()
        {
            Scan = scan;
        }
        #endregion

        #region Member Variables
        Scan m_scan;
        string m_strPath = "";
        #endregion

        #region Properties
        public string Name
        {
            get { return m_scan.Name; }
        }
        public DateTime LastRun
        {
            get { return m_scan.LastRun; }
        }
        public DateTime Created
        {
            get { return m_scan.Created; }
        }
        public bool IsChanged
        {
            get { return m_scan.IsChanged; }
        }
        public Scan Scan
        {
            get { return m_scan; }
            set
            {
                try
                {
                    // Assigning again adds another handler while the previous scan keeps its own
                    // subscription.
                    m_scan = value;
                    m_scan.PropertyChanged += new PropertyChangedEventHandler(m_scan_PropertyChanged);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }
        #endregion

        #region Public Methods
        public void Delete()
        {
            try
            {
                // The file last loaded or saved is deleted; a scan never saved looks for a file
                // under its current name.
                string strSaveDir = m_strPath.Length > 0 ? m_strPath : Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ValreNex\\OptionsNavigator\\Scans\\" + m_scan.Name + ".xml";
                if (File.Exists(strSaveDir))
                {
                    File.Delete(strSaveDir);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        public void Load(string filePath)
        {
            try
            {
                // Remembered so the next Save can remove this file after writing under the scan's
                // current name.
                m_strPath = filePath;
                using (System.IO.Stream stream = File.OpenRead(filePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Scan));
                    Scan scan = serializer.Deserialize(stream) as Scan;
                    // A freshly read scan starts unchanged, so the row does not show unsaved edits
                    // right after loading.
                    scan.IsChanged = false;
                    Scan = scan;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        public bool Save()
        {
            bool bStatus = false;
            try
            {
                // Deleting the previous file after writing lets a renamed scan move to its new file name
                // instead of leaving the old one behind.
                string strSaveDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ValreNex\\OptionsNavigator\\Scans\\" + m_scan.Name + ".xml";
                bool bSameFile = string.Equals(m_strPath, strSaveDir, StringComparison.OrdinalIgnoreCase);
                // If another file with the target name already exists, nothing is written and false
                // is returned.
                if (bSameFile || !File.Exists(strSaveDir))
                {
                    using (System.IO.Stream stream = File.Create(strSaveDir))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Scan));
                        serializer.Serialize(stream, this.m_scan);
                    }
                    m_scan.IsChanged = false;
                    bStatus = true;
                    if (!bSameFile && m_strPath.Length > 0 && File.Exists(m_strPath))
                    {
                        File.Delete(m_strPath);
                    }
                    // Set only when written, so the next Save deletes this scan's own file.
                    m_strPath = strSaveDir;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return bStatus;
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// PropertyChanged event fires when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Fires the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed</param>
        private void FirePropertyChanged(string propertyName)
        {
            try
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region Private Methods
        private void m_scan_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only an IsChanged change is forwarded, and it is reported as a change to all
                // four shown properties so every column refreshes together.
                if (e.PropertyName == "IsChanged")
                {
                    FirePropertyChanged("IsChanged");
                    FirePropertyChanged("LastRun");
                    FirePropertyChanged("Created");
                    FirePropertyChanged("Name");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion
    }
}
