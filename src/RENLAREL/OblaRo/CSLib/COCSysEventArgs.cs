/*
 * Describes one system event: a message, name, source, exception text, details, a timestamp and a
 * list of name/value objects. Every constructor except the parameterless one forwards to an
 * Initialize overload, and every overload ends in the six-argument form. That form fills in
 * placeholders for a missing message or source, copies the objects across and records the current
 * local date and time. ToXmlNode turns the event into an element, with the message as an attribute
 * and the other values as child elements, and it returns null if any of those core steps fails.
 * The list-view methods supply a three-column row.
 */
using System;
using System.Xml;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib {
    public class COCSysEventArgs : IOCXmlObject, IOCListViewCtrl {
        /// <summary>
        /// Created once per instance; Initialize adds to it and never replaces it, so calling
        /// Initialize again on the same event adds more objects.
        /// </summary>
        protected COCSysEventObjects m_aObjects = new COCSysEventObjects();
        protected string m_strMessage = "";
        /// <summary>
        /// This value survives only the parameterless constructor, because Initialize replaces it
        /// with the given source or "Source unknown".
        /// </summary>
        protected string m_strSource = "OblaRo";
        protected string m_strName = "";
        protected string m_strException = "";
        protected string m_strDetails = "";
        /// <summary>
        /// Date and time are kept as preformatted strings set by SetTimeStamp, not as a DateTime.
        /// </summary>
        protected string m_strDate = "";
        protected string m_strTime = "";
        protected bool m_bVisible = true;

        /// <summary>
        /// This is the only constructor that skips Initialize, so Message stays empty instead of
        /// receiving the placeholder text.
        /// </summary>
        public COCSysEventArgs() {
            SetTimeStamp();
        }

        public COCSysEventArgs(string strName, string strSource, string strMessage, COCSysEventObjects aObjects, string strException, string strDetails) {
            Initialize(strName, strSource, strMessage, aObjects, strException, strDetails);
        }

        public COCSysEventArgs(string strName, string strSource, string strMessage, COCSysEventObjects aObjects) {
            Initialize(strName, strSource, strMessage, aObjects);
        }

        public COCSysEventArgs(string strName, string strSource, string strMessage) {
            Initialize(strName, strSource, strMessage);
        }

        public COCSysEventArgs(string strName, string strMessage) {
            Initialize(strName, strMessage);
        }

        public COCSysEventArgs(string strMessage) {
            Initialize(strMessage);
        }

        public COCSysEventArgs(string strName, string strSource, string strMessage, System.Exception Ex, COCSysEventObjects aObjects) {
            Initialize(strName, strSource, strMessage, Ex, aObjects);
        }

        public COCSysEventArgs(string strName, string strSource, string strMessage, System.Exception Ex) {
            Initialize(strName, strSource, strMessage, Ex);
        }

        /// <summary>
        /// A null name, details or exception leaves the current value in place, and a null object
        /// list adds nothing. The objects are added as the same instances, so a later change made
        /// through the caller's collection also shows up in this event.
        /// </summary>
        public void Initialize(string strName, string strSource, string strMessage, COCSysEventObjects aObjects, string strException, string strDetails) {
            if (strName != null) {
                Name = strName;
            }
            // Only message and source treat an empty string as missing; an empty name, details or
            // exception string is stored as given.
            if (strMessage != null && strMessage.Length > 0) {
                Message = strMessage;
            } else {
                Message = "No message available";
            }
            if (strSource != null && strSource.Length > 0) {
                Source = strSource;
            } else {
                Source = "Source unknown";
            }
            if (strDetails != null) {
                Details = strDetails;
            }
            if (strException != null) {
                Exception = strException;
            }
            if (aObjects != null) {
                foreach (COCSysEventObject eventObject in aObjects) {
                    Objects.Add(eventObject);
                }
            }
            // Each call to Initialize stamps the time again.
            SetTimeStamp();
        }

        public void Initialize(string strName, string strSource, string strMessage, COCSysEventObjects aObjects) {
            Initialize(strName, strSource, strMessage, aObjects, null, null);
        }

        public void Initialize(string strName, string strSource, string strMessage) {
            Initialize(strName, strSource, strMessage, (COCSysEventObjects)null, null, null);
        }

        public void Initialize(string strName, string strMessage) {
            Initialize(strName, null, strMessage, (COCSysEventObjects)null, null, null);
        }

        public void Initialize(string strMessage) {
            Initialize(null, null, strMessage, (COCSysEventObjects)null, null, null);
        }

        /// <summary>
        /// Ex is dereferenced, so a null exception throws here. Its Message becomes Exception and
        /// its ToString output, which includes the type and stack trace, becomes Details.
        /// </summary>
        public void Initialize(string strName, string strSource, string strMessage, System.Exception Ex, COCSysEventObjects aObjects) {
            Initialize(strName, strSource, strMessage, aObjects, Ex.Message, Ex.ToString());
        }

        public void Initialize(string strName, string strSource, string strMessage, System.Exception Ex) {
            Initialize(strName, strSource, strMessage, (COCSysEventObjects)null, Ex.Message, Ex.ToString());
        }

        /// <summary>
        /// Uses local time with a month-day-year date and a 24-hour clock with milliseconds; for
        /// example, 2:05:09.123 PM becomes "14:05:09.123".
        /// </summary>
        public virtual void SetTimeStamp() {
            DateTime dtNow = DateTime.Now;
            m_strDate = dtNow.ToString("MM-dd-yyyy");
            m_strTime = dtNow.ToString("HH:mm:ss.fff");
        }

        /// <summary>
        /// The interface members forward to the public virtual overloads, so an override in a
        /// derived class also serves callers that go through IOCXmlObject.
        /// </summary>
        XmlNode IOCXmlObject.ToXmlNode(XmlDocument xmlDocument) {
            return ToXmlNode(xmlDocument, null);
        }

        XmlNode IOCXmlObject.ToXmlNode(XmlDocument xmlDocument, string strName) {
            return ToXmlNode(xmlDocument, strName);
        }

        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument) {
            return ToXmlNode(xmlDocument, null);
        }

        /// <summary>
        /// A null or empty strName gives the element name "SysEvent". The element is created by the
        /// document but not inserted into it, so the caller must attach the returned node.
        /// </summary>
        public virtual XmlNode ToXmlNode(XmlDocument xmlDocument, string strName) {
            XmlElement xmlEvent = null;
            XmlElement xmlObjects = null;
            XmlElement xmlObject = null;
            bool bSuccess = false;
            COCXmlFile xmlFile = new COCXmlFile();
            string strElementName = "";

            if (strName != null && strName.Length > 0) {
                strElementName = strName;
            } else {
                strElementName = "SysEvent";
            }

            if ((xmlEvent = xmlDocument.CreateElement("", strElementName, "")) != null) {
                // The && chain stops at the first failed step, and any failure among these makes
                // the method return null, discarding the partly built element.
                if (xmlFile.AddAttribute(xmlEvent, "Message", Message) &&
                    xmlFile.AddElement(xmlDocument, xmlEvent, "Name", (object)Name) != null &&
                    xmlFile.AddElement(xmlDocument, xmlEvent, "Date", (object)Date) != null &&
                    xmlFile.AddElement(xmlDocument, xmlEvent, "Time", (object)Time) != null &&
                    xmlFile.AddElement(xmlDocument, xmlEvent, "Source", (object)Source) != null &&
                    xmlFile.AddElement(xmlDocument, xmlEvent, "Exception", (object)Exception) != null &&
                    xmlFile.AddElement(xmlDocument, xmlEvent, "Details", (object)Details) != null) {
                    // Problems past this point do not affect the result: a failed Objects or
                    // Object element is skipped and the event is still returned. An empty object
                    // list still produces an empty Objects element.
                    if ((xmlObjects = xmlFile.AddElement(xmlDocument, xmlEvent, "Objects", null)) != null) {
                        foreach (COCSysEventObject eventObject in m_aObjects) {
                            if ((xmlObject = xmlFile.AddElement(xmlDocument, xmlObjects, "Object", null)) != null) {
                                xmlFile.AddAttribute(xmlObject, "Name", eventObject.Name);
                                xmlFile.AddAttribute(xmlObject, "Value", eventObject.Value);
                            }
                        }
                    }
                    bSuccess = true;
                }
            }

            if (!bSuccess) {
                return null;
            }
            return xmlEvent;
        }

        /// <summary>
        /// The column order must match GetValues; the display mode is ignored.
        /// </summary>
        string[] IOCListViewCtrl.GetColumnNames(int iDisplayMode) {
            string[] aNames = new string[] { "Message", "Time", "Source" };
            return aNames;
        }

        string[] IOCListViewCtrl.GetValues(int iDisplayMode) {
            string[] aValues = new string[3];
            // Line feeds become spaces so that a multi-line message fits on one row; only "\n" is
            // replaced.
            aValues[0] = Message.Replace("\n", " ");
            aValues[1] = Time;
            aValues[2] = Source;
            return aValues;
        }

        int IOCListViewCtrl.GetImageIndex(int iDisplayMode) {
            return -1;
        }

        public string Message {
            get { return m_strMessage; }
            set { m_strMessage = value; }
        }

        public string Source {
            get { return m_strSource; }
            set { m_strSource = value; }
        }

        public string Name {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public COCSysEventObjects Objects {
            get { return m_aObjects; }
        }

        public string Exception {
            get { return m_strException; }
            set { m_strException = value; }
        }

        public string Details {
            get { return m_strDetails; }
            set { m_strDetails = value; }
        }

        public string Date {
            get { return m_strDate; }
            set { m_strDate = value; }
        }

        public string Time {
            get { return m_strTime; }
            set { m_strTime = value; }
        }

        /// <summary>
        /// Not written by ToXmlNode.
        /// </summary>
        public bool Visible {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }
    }
}
