using System;
using System.IO;
namespace VelbeRa
{
    public class Config
    {
        // Properties for account value and risk value
        public string acctVal { get; set; }
        public string riskVal { get; set; }
        
        // Properties for start and end shutdown times
        public DateTime startShut { get; set; }
        public DateTime endShut { get; set; }
        public string useShutTime { get; set; }

        /// <summary>
        /// Retrieves account and risk values from a text file located in the current directory.
        /// </summary>
        public void GetValsFromText()
        {
            string dcTxt = Directory.GetCurrentDirectory() + @"\dc.txt";
            string line = ""; // Variable to hold the lines read from the file
            
            // Check if the configuration file exists
            if (File.Exists(dcTxt))
            {
                using (StreamReader sr = new StreamReader(Directory.GetCurrentDirectory() + @"\dc.txt"))
                {
                    // Read lines until the end of the file
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        // Assign values from the lines based on their prefix
                        if (line.StartsWith("Acc"))
                        {
                            // Substring(7) skips the seven characters of "AccVal=", the prefix
                            // SaveValuesToFiles writes; a line starting "Acc" with fewer than
                            // seven characters throws ArgumentOutOfRangeException.
                            this.acctVal = line.Substring(7);
                        }
                        else if (line.StartsWith("Risk"))
                        {
                            // Substring(8) skips "RiskVal=". A line beginning "Risk" needs at
                            // least eight characters, and a "Risk..." prefix of another length
                            // would give a shifted value.
                            this.riskVal = line.Substring(8);
                        }
                    }
                }
            }
            else
            {
                // If file doesn't exist, set default values
                this.acctVal = "$10000";
                this.riskVal = "1%";
            }
        }

        /// <summary>
        /// Retrieves configuration values from an INI file, including start and end shutdown times.
        /// </summary>
        public void GetValuesFromINI()
        {
            string dcIni = Directory.GetCurrentDirectory() + @"\dcConfig.ini";
            string line = "";
            
            // Check if INI file exists
            if (File.Exists(dcIni))
            {
                using (StreamReader sr = new StreamReader(dcIni))
                {
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        // Parse values from INI file and convert them to DateTime where applicable
                        if (line.StartsWith("shutS"))
                        {
                            // Offset 10 matches "shutStart=" as written by SaveValuesToFiles.
                            // DateTime.Parse on a bare time such as "10:30" takes today's date, so
                            // the stored day changes with each load.
                            this.startShut = DateTime.Parse(line.Substring(10));
                        }
                        else if (line.StartsWith("shutE"))
                        {
                            // Offset 8 matches "shutEnd=", so shutEnd=16:45 parses as 16:45 today.
                            this.endShut = DateTime.Parse(line.Substring(8));
                        }
                        else if (line.StartsWith("use"))
                        {
                            // Offset 12 matches "useShutTime=". Any other line starting "use" is
                            // cut at the same offset.
                            this.useShutTime = line.Substring(12);
                        }
                    }
                }
            }
            else
            {
                // Create the configuration files, keeping the account and risk values already read
                // and the default shutdown times, if the INI file doesn't exist
                SaveValuesToFiles(this.acctVal, this.riskVal, "true", "10:30", "16:45");
                this.startShut = DateTime.Parse("10:30");
                this.endShut = DateTime.Parse("16:45");
                this.useShutTime = "true";
            }
        }

        /// <summary>
        /// Saves account and risk values, along with shutdown times, to respective configuration files.
        /// </summary>
        public void SaveValuesToFiles(string AccVal, string risk, string useShut, string start, string end)
        {
            // Paths for the two configuration files   
            string dcTxt = Directory.GetCurrentDirectory() + @"\dc.txt";
            string dcIni = Directory.GetCurrentDirectory() + @"\dcConfig.ini";

            // Any write failure is dropped, so the caller can't tell whether either file was
            // saved. A failure on dc.txt also skips writing the INI file.
            try
            {
                // Write account and risk values to the .txt file
                using (StreamWriter sw = new StreamWriter(dcTxt, false))
                {
                    // If AccVal or risk is null, the file is still truncated and left empty, and
                    // the next GetValsFromText leaves acctVal and riskVal null.
                    if (AccVal != null && risk != null)
                    {
                        sw.WriteLine($"AccVal={AccVal}");
                        sw.WriteLine($"RiskVal={risk}");
                    }
                }

                // Write shutdown time values to the .ini file
                using (StreamWriter sw = new StreamWriter(dcIni, false))
                {
                    // With a null argument the INI is emptied. Because the file still exists,
                    // GetValuesFromINI then leaves startShut and endShut at DateTime.MinValue
                    // instead of writing defaults.
                    if (useShut != null && start != null && end != null)
                    {
                        sw.WriteLine($"shutStart={start}");
                        sw.WriteLine($"shutEnd={end}");
                        sw.WriteLine($"useShutTime={useShut}");
                    }
                }
            }
            catch (Exception)
            {
                // Swallow exceptions silently
            }
        }
    }
}
