/*
 * Describes one notification and works out from its raw fields whether it may be shown and where
 * its content lives. BeginDate and EndDate are stored as strings, and the Begin and End properties
 * parse them into UTC values. A blank string becomes the earliest or latest DateTime, and a string
 * that cannot be parsed becomes null. IsContentValid and IsDateRangeValid combine into IsValid,
 * which both IsDateInRange and TryGetContentAsAbsoluteUri rely on, so a notification with
 * unparsable dates or text content is never in range and never yields a URI.
 */
using System;
using System.Linq;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// This class represents a notification sent by among other sources, the OblaRo online service.
    /// </summary>
    public class COCNotification
    {
        /// <summary>
        /// Relative URI notifications will be prefixed with this root.
        /// </summary>
        public const string URI_RELATIVE_ROOT = "http://www.vendor.example";

        /// <summary>
        /// Notification identifier.
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        /// Notification title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Notification content. If this is an URI, see also ContentType.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Notification content type. This may be "uriAbsolute", "uriRelative" or "text".
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// Indicates whether this notification should only be shown if an upgrade of the client license is available.
        /// When this property is true, the client will not show the notification if no license upgrade is available.
        /// </summary>
        public bool ShowOnlyIfLicenseUpdateAvailable { get; set; }

        /// <summary>
        /// Vertical scroll positions for the content, if it is a Web page.
        /// </summary>
        public float ScrollPositionY { get; set; }

        /// <summary>
        /// If true, then the client should remind the user to read the notification, bu using regular Windows notifications. 
        /// This may help the user to focus on this message at startup.
        /// </summary>
        public bool IsRequiredReading { get; set; }

        /// <summary>
        /// Vertical scroll positions for the content, if it is a Web page, at which point the user has read the page. 
        /// </summary>
        public int ReadingEndPositionY { get; set; }

        /// <summary>
        /// If this flag is set, then the message should not be shown by the client.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// Start date and time. The user should not see this notification until assuming this state.
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// End date and time. The user should not get this information after this time.
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// Returns if the content of this notification is valid.
        /// </summary>
        public bool IsContentValid
        {
            // Content type "text", any other value, or a null type fails here, even if Content is
            // filled.
            get
            {
                // only non-empty absolute or relative URIs are considered valid:
                return ((!String.IsNullOrWhiteSpace(Content)) && (ContentType == "uriAbsolute" || ContentType == "uriRelative"));
            }
        }

        /// <summary>
        /// Returns if the dates are valid.
        /// </summary>
        public bool IsDateRangeValid
        {
            get
            {
                // Two blank dates count as valid, since MinValue is before MaxValue; equal begin
                // and end fail, so a zero-length window is rejected.
                return (Begin.HasValue && End.HasValue && Begin < End);
            }
        }

        /// <summary>
        /// Gets whether are notification is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return IsContentValid && IsDateRangeValid;
            }
        }

        /// <summary>
        /// Returns the begin date as UTC, DateTime.MinValue if undefined, or null if it cannot be parsed.
        /// </summary>
        public Nullable<DateTime> Begin
        {
            get
            {
                // if there is no date defined: 
                if (String.IsNullOrWhiteSpace(BeginDate))
                    return DateTime.MinValue;

                // try to parse from UTC string:
                DateTime result;
                // A string without an offset is parsed as Unspecified, and ToUniversalTime then
                // treats it as local time; a string carrying Z or an offset is converted to local
                // by the parser and back to UTC here.
                if (DateTime.TryParse(BeginDate, out result))
                    return result.ToUniversalTime();

                // failed, return null:
                return null;
            }

            set
            {
                // Setting null clears the string, which the getter then reads back as
                // DateTime.MinValue, not null.
                if (!value.HasValue)
                    BeginDate = null;
                else
                    BeginDate = value.Value.ToUniversalTime().ToString("o"); // ISO 8601 date-time.
            }
        }

        /// <summary>
        /// Returns the end date as UTC, DateTime.MaxValue if undefined, or null if it cannot be parsed.
        /// </summary>
        public Nullable<DateTime> End
        {
            get
            {
                // if there is no date defined: 
                if (String.IsNullOrWhiteSpace(EndDate))
                    return DateTime.MaxValue;

                // try to parse from UTC string:
                DateTime result;
                if (DateTime.TryParse(EndDate, out result))
                    return result.ToUniversalTime();

                // failed, return null:
                return null;
            }

            set
            {
                // Clearing the end likewise reads back as DateTime.MaxValue, leaving the
                // notification open-ended.
                if (!value.HasValue)
                    EndDate = null;
                else
                    EndDate = value.Value.ToUniversalTime().ToString("o"); // ISO 8601 date-time.
            }
        }

        /// <summary>
        /// Gets whether a certain date is within begin and end dates.
        /// </summary>
        public bool IsDateInRange(DateTime date)
        {
            var begin = Begin;
            var end = End;

            // The validity check parses both strings again through Begin and End, so an unparsable
            // date puts every date out of range.
            if (!IsDateRangeValid || !begin.HasValue || !end.HasValue)
                return false;

            // Both ends are inclusive: a date exactly equal to Begin or End is in range.
            return (begin.Value <= date && date <= end.Value);
        }

        /// <summary>
        /// Returns if Content contains an URI, absolute or relative, which is returned as an absolute URI by this method.
        /// </summary>
        public bool TryGetContentAsAbsoluteUri(out string absoluteUri)
        {
            // absoluteUri is set to the raw Content first, so on a false return the caller still
            // receives the unchanged content.
            absoluteUri = Content;

            // check validity:
            if (!IsValid)
                return false;

            // create URI:
            string type = ContentType;
            if (type == "uriRelative")
            {
                string root = URI_RELATIVE_ROOT;

                // For Content "news/page" the result is URI_RELATIVE_ROOT + "/" + "news/page"; for
                // "/news/page" no extra slash is added.
                if (!absoluteUri.StartsWith("/")) // make sure there is only one / separator
                    root += "/";

                absoluteUri = root + absoluteUri;
                type = "uriAbsolute";
            }

            // An absolute URI passes through unchanged; no parsing or scheme check is done on
            // either kind.
            return (!String.IsNullOrWhiteSpace(absoluteUri) && type == "uriAbsolute");
        }
    }
}
