/*
 * Holds application status messages as text with an alert level, plus a collection of them built
 * on the library's sorted collection, with a comparer installed and sorting turned off. Each
 * message implements the library's comparison interface so that the comparer can work with it.
 */
using System;
using System.Collections;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCSysMessage : IOCComparable
    {
        private EOCAlertLevels m_eAlertLevel;
        private string m_strText = "";
        

        public COCSysMessage()
        {

        }

        /// <summary>
        /// Empty text falls back to the base object string. Warning, CriticalError and FatalError
        /// are prefixed, so Warning with "Disk full" gives "Warning: Disk full". Every other level
        /// returns the text alone.
        /// </summary>
        public override string ToString()
        {
            if(m_strText.Length == 0) return base.ToString();
            switch(m_eAlertLevel)
            {
                case EOCAlertLevels.Warning:
                case EOCAlertLevels.CriticalError:
                case EOCAlertLevels.FatalError:
                    return m_eAlertLevel.ToString() + ": " + m_strText;
                default:
                    return m_strText;
            }
        }

        public int Compare(COCSysMessage O, long lMode)
        {
            return -1;
        }

        /// <summary>
        /// An argument that is not a COCSysMessage makes the cast throw; the catch answers -1.
        /// </summary>
        int IOCComparable.Compare(IOCComparable O, long lMode)
        {
            try
            {
                return Compare((COCSysMessage)O, lMode);
            }
            catch
            {
                return -1;
            }
        }


        public String Text
        {
            set
            {
                m_strText = value;
            }
            get
            {
                return m_strText;
            }
        }
        public EOCAlertLevels AlertLevel
        {
            set
            {
                m_eAlertLevel = value;
            }
            get
            {
                return m_eAlertLevel;
            }
        }
    }

    public class COCSysMessages : COCSortedCollection
    {
        public COCSysMessages()
        {
            Comparer = new COCComparer();
            KeepSorted = false;
        }

        /// <summary>
        /// Returns the same message on success, or null if the base Add throws.
        /// </summary>
        public COCSysMessage Add(COCSysMessage O)
        {
            try
            {
                base.Add(O);
                return O;
            }
            catch
            {
                return null;
            }
        }

        public void Remove(COCSysMessage O)
        {
            try
            {
                base.Remove(O);
            }
            catch
            {}
        }

        public bool Contains(COCSysMessage O)
        {
            return base.Contains(O);
        }
        
		public COCSysMessage this[int index]
		{
			get
			{
				// The as cast yields null when the stored item is not a COCSysMessage.
				return GetAt(index) as COCSysMessage;
			}
		}
    }

}
