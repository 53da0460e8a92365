/*
 * Accumulates named wall-clock timings and renders them as a sorted text report. Start and Stop
 * lazily create a per-name TimeEntry, whose counter lets nested starts share one clock: only the
 * first Start sets it and only the last Stop clears it. Each Stop adds one sample to total,
 * longest and count. IsEnabled gates Start, Stop and ToString, but not IsRunning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace OblaRo.Core.Diagnostics
{
    public class Timer
    {
        protected Dictionary<string, TimeEntry> Times = new Dictionary<string, TimeEntry>();
        public bool IsEnabled = true;

        public void Start(string timerName)
        {
            if (!IsEnabled) return;

            GetEntry(timerName).Start();
        }

        public void Stop(string timerName)
        {
            if (!IsEnabled) return;

            GetEntry(timerName).Stop();
        }

        public bool IsRunning(string key)
        {
            // Querying an unknown name adds an empty entry that then shows in the report.
            return GetEntry(key).IsRunning;
        }

        private TimeEntry GetEntry(string key)
        {
            if (!Times.ContainsKey(key)) 
            {
                Times.Add(key, new TimeEntry());
            }

            return Times[key];
        }

        public override string ToString()
        {
            if (!IsEnabled) return "Timer disabled.";

            StringBuilder sb = new StringBuilder();
            // Key order keeps the report alphabetical regardless of insertion order.
            foreach (KeyValuePair<string, TimeEntry> kvp in Times.OrderBy(k => k.Key))
            {
                sb.AppendLine(string.Format("{0}: [{1}]", kvp.Key, kvp.Value.ToString()));
            }

            return sb.ToString();
        }

        protected class TimeEntry
        {
            private DateTime? start;
            private int running;
            public int Count;
            public TimeSpan TotalRuntime;
            public TimeSpan LongestRun;
            public TimeSpan AverageRun 
            {
                get
                {
                    // Guards the division for entries that were created but never stopped.
                    if (Count == 0) return TimeSpan.Zero;

                    // Total 300 ms over Count 3 gives 100 ms.
                    return TimeSpan.FromMilliseconds(TotalRuntime.TotalMilliseconds / Count);
                }
            }
            public bool IsRunning { get { return start.HasValue; } }

            public void Start()
            {
                if (running == 0) start = DateTime.Now;

                running++;
            }

            public void Stop()
            {
                running--;
                // Duration is measured from the outermost Start, so nested pairs overlap: starts
                // at 0 and 10 ms with stops at 20 and 30 ms record 20 and 30 ms, Count 2.
                TimeSpan duration = DateTime.Now.Subtract(start.Value);
                TotalRuntime += duration;
                Count++;

                if (duration > LongestRun) LongestRun = duration;

                if (running == 0)
                {
                    start = null;
                }
            }

            public override string ToString()
            {
                return string.Format("Total: {0}, Longest: {1}, Avg: {2}, Cnt: {3}",
                    TotalRuntime.TotalMilliseconds,
                    LongestRun.TotalMilliseconds,
                    AverageRun.TotalMilliseconds,
                    Count);
            }
        }
    }
}
