/*
 * Stand-in for the analytics service, compiled into the app: every Track* call writes one log
 * entry with its name and properties, and Flush flushes the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Analytics
{
    public class AnalyticsClient
    {
        private static readonly Logger _Logger = LogManager.GetLogger("Analytics");

        public void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Write("Event", name, properties);
        }

        public void TrackTrace(string message, IDictionary<string, string> properties)
        {
            Write("Trace", message, properties);
        }

        public void TrackRequest(string name, DateTime startTime, TimeSpan duration)
        {
            Write("Request", name, new Dictionary<string, string> { { "Start", startTime.ToString("o") }, { "Duration", duration.ToString() } });
        }

        public void TrackException(Exception exception)
        {
            Write("Exception", exception.GetType().FullName, new Dictionary<string, string> { { "Message", exception.Message } });
        }

        public void TrackPageView(string name)
        {
            Write("PageView", name, null);
        }

        public void Flush()
        {
            LogManager.Flush();
        }

        private static void Write(string kind, string name, IDictionary<string, string> properties)
        {
            var pairs = properties == null ? "" : string.Join(", ", properties.Select(pair => pair.Key + "=" + pair.Value));
            _Logger.Info("{0}: {1} {{{2}}}", kind, name, pairs);
        }
    }
}
