/*
 * Loads every setting into a dictionary once. Get reads the dictionary, while Set and Delete
 * change it and rewrite the whole file under the same lock, so the file matches the dictionary
 * after each call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ValreNex.OptionNavigator.Controllers.TradeNavigator
{
    /// <summary>
    /// The program's settings as a plain file of "key=value" lines (a line break or a backslash in a
    /// value is written \n or \\), written again on each change.
    /// </summary>
    public class KeyValueStore
    {
        private readonly string m_file;
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        public KeyValueStore(string file)
        {
            m_file = file;
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8).Where(l => l.Contains("=")))
                {
                    // Splits at the first '=', so keys cannot hold one but values can: "a=b=c"
                    // gives key "a" and value "b=c". A repeated key keeps its last line.
                    int split = line.IndexOf('=');
                    m_values[line.Substring(0, split)] = Unescape(line.Substring(split + 1));
                }
            }
        }

        /// <summary>
        /// The value of a key, or an empty string.
        /// </summary>
        public string Get(string key)
        {
            lock (m_values)
            {
                string value;
                return m_values.TryGetValue(key, out value) ? value : string.Empty;
            }
        }

        public void Set(string key, string value)
        {
            lock (m_values)
            {
                m_values[key] = value ?? string.Empty;
                Save();
            }
        }

        public void Delete(string key)
        {
            lock (m_values)
            {
                m_values.Remove(key);
                Save();
            }
        }

        private void Save()
        {
            // Backslashes are doubled before line breaks become \n, so a real backslash followed
            // by n is not mistaken for a break. \r is dropped, so a CRLF comes back as a lone \n.
            File.WriteAllLines(m_file, m_values.Select(pair => pair.Key + "=" + pair.Value.Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n")), Encoding.UTF8);
        }

        private static string Unescape(string value)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    // \n becomes a line break and any other escaped character stands for itself,
                    // so \\ gives one backslash. A lone backslash at the end is kept as it is.
                    text.Append(value[++i] == 'n' ? '\n' : value[i]);
                }
                else
                {
                    text.Append(value[i]);
                }
            }
            return text.ToString();
        }
    }
}
