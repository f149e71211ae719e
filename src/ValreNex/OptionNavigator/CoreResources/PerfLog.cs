/*
 * Times named sections process-wide through the single Instance. StartTimer starts a stopwatch
 * under a name, StopTimer folds its elapsed time into the totals, and DumpPerfInfo writes every
 * total to Log.Info. One lock on m_running guards both dictionaries.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ValreNex.OptionNavigator.CoreResources
{
    /// <summary>
    /// Named timers: how often each ran and for how long in all, written to the log on demand.
    /// </summary>
    public class PerfLog
    {
        private static readonly PerfLog s_instance = new PerfLog();
        private readonly Dictionary<string, Stopwatch> m_running = new Dictionary<string, Stopwatch>();
        /// <summary>
        /// Per name, index 0 counts finished runs and index 1 sums their milliseconds; runs of 120
        /// ms and 30 ms give {2, 150}.
        /// </summary>
        private readonly Dictionary<string, long[]> m_totals = new Dictionary<string, long[]>();

        public static PerfLog Instance
        {
            get { return s_instance; }
        }

        public void StartTimer(string name)
        {
            lock (m_running)
            {
                // Restarting a running name replaces its stopwatch, so the earlier start is never
                // counted.
                m_running[name] = Stopwatch.StartNew();
            }
        }

        public void StopTimer(string name)
        {
            lock (m_running)
            {
                Stopwatch watch;
                if (!m_running.TryGetValue(name, out watch))
                {
                    // A stop with no matching start changes nothing.
                    return;
                }
                m_running.Remove(name);
                long[] total;
                if (!m_totals.TryGetValue(name, out total))
                {
                    m_totals[name] = total = new long[2];
                }
                total[0]++;
                total[1] += watch.ElapsedMilliseconds;
            }
        }

        public void DumpPerfInfo()
        {
            lock (m_running)
            {
                foreach (KeyValuePair<string, long[]> total in m_totals)
                {
                    Log.Info(string.Format("PerfLog {0}: {1} runs, {2} ms", total.Key, total.Value[0], total.Value[1]));
                }
            }
        }
    }
}
