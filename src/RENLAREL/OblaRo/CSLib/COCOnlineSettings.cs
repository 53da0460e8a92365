/*
 * Picks which of the startup notifications received from the online service should be shown, by
 * filtering and ordering them against the current UTC time.
 */
using System;
using System.Linq;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// This class represents online settings for an OblaRo Collaboration session.
    /// </summary>
    public class COCOnlineSettings
    {
        /// <summary>
        /// Sets or gets a list of message to be shown on client startup.
        /// </summary>
        public COCNotification[] StartupMessages { get; set; }

        /// <summary>
        /// Gets the latest notification.
        /// </summary>
        public COCNotification GetLatestMessage()
        {
            // server sends UTC date string:
            DateTime now = DateTime.Now.ToUniversalTime();

            var msgs = StartupMessages;
            if (msgs == null || msgs.Length == 0)
                return null;

            // Keeps valid, unhidden notifications whose range contains now and returns the one
            // with the latest Begin, or null if none qualify.
            var latest = msgs
                .Where(s => s.IsValid && !s.IsHidden && s.IsDateInRange(now))
                .OrderByDescending(s => s.Begin)
                .Where(s => s.Begin.HasValue)
                .FirstOrDefault();

            return latest;
        }
    }
}
