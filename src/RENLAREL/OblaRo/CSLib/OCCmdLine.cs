/*
 * Stores named command-line parameters whose values are always kept as strings, together with a
 * list that finds them by name. Typed values go in through SetValue overloads, which turn numbers
 * into text with ToString and booleans with the library helper. They come out through As methods
 * that parse the string back and return zero when it is empty or does not parse. Names come either
 * from a string or from an EOCCommandParameters value's enum name, and lookups ignore case, so
 * both forms reach the same entry. The list accepts duplicates and returns null, instead of
 * throwing, when an add fails.
 */
using System;
using System.Collections;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCCommandParameter
	{
		private string m_strName;
		/// <summary>
		/// Null only after the parameterless or name-only constructors; every SetValue leaves a
		/// non-null string.
		/// </summary>
		private string m_strValue;

		public COCCommandParameter()
		{
		
		}

		public COCCommandParameter(string strName)
		{ 
			m_strName = strName;
		}

		/// <summary>
		/// The enum member's name becomes the parameter name, so later lookups by the same enum
		/// value match it.
		/// </summary>
		public COCCommandParameter(EOCCommandParameters eCmdParameter)
		{ 
			m_strName = eCmdParameter.ToString();
		}
		
		public COCCommandParameter(string strName, string strValue)
		{
			m_strName = strName;
			SetValue(strValue);
		}

		public COCCommandParameter(EOCCommandParameters eCmdParameter, string strValue)
		{ 
			m_strName = eCmdParameter.ToString();
			SetValue(strValue);
		}

		public COCCommandParameter(string strName, double dValue)
		{
			m_strName = strName;
			SetValue(dValue);
		}
		
		public COCCommandParameter(EOCCommandParameters eCmdParameter, double dValue)
		{ 
			m_strName = eCmdParameter.ToString();
			SetValue(dValue);
		}
		
		public COCCommandParameter(string strName, float fValue)
		{
			m_strName = strName;
			SetValue(fValue);
		}

		public COCCommandParameter(EOCCommandParameters eCmdParameter, float fValue)
		{ 
			m_strName = eCmdParameter.ToString();
			SetValue(fValue);
		}
			
		public COCCommandParameter(string strName, int iValue)
		{
			m_strName = strName;
			SetValue(iValue);
		}
		
		public COCCommandParameter(EOCCommandParameters eCmdParameter, int iValue)
		{ 
			m_strName = eCmdParameter.ToString();
			SetValue(iValue);
		}

		public COCCommandParameter(string strName, long lValue)
		{
			m_strName = strName;
			SetValue(lValue);
		}
		
		public COCCommandParameter(EOCCommandParameters eCmdParameter, long lValue)
		{ 
			m_strName = eCmdParameter.ToString();
			SetValue(lValue);
		}
		
		public COCCommandParameter(string strName, bool bValue)
		{ 
			m_strName = strName;
			SetValue(bValue);
		}
		
		public COCCommandParameter(EOCCommandParameters eCmdParameter, bool bValue)
		{ 
			m_strName = eCmdParameter.ToString();
			SetValue(bValue);
		}

		/// <summary>
		/// Covers a value that was never set, so callers always get a string.
		/// </summary>
		public string AsString()
		{
			if (m_strValue == null) return "";
			return m_strValue;
		}
		
		/// <summary>
		/// Parse failures become 0, so 0 is also the answer for bad input. "3.5" throws a format
		/// error and "3000000000" overflows, and both give 0, while AsLong gives 3000000000 for the
		/// second.
		/// </summary>
		public int AsInteger()
		{
			int iValue = 0;
			if(m_strValue != null && m_strValue.Length > 0)
			{
				try
				{
					iValue = Convert.ToInt32(m_strValue);
				}
				catch
				{
					iValue = 0;
				}
			}
			return iValue;
		}

		public long AsLong()
		{
			long lValue = 0;
			if(m_strValue != null && m_strValue.Length > 0)
			{
				try
				{
					lValue = Convert.ToInt64(m_strValue);
				}
				catch
				{
					lValue = 0;
				}
			}
			return lValue;
		}

		/// <summary>
		/// How null or unknown text is treated is left to the helper.
		/// </summary>
		public bool AsBoolean()
		{
			return COCHelper.StringToBool(m_strValue);
		}
		
		/// <summary>
		/// Parsing uses the current culture, the same one the numeric SetValue overloads use
		/// through ToString, so a value written and read under one culture round-trips.
		/// </summary>
		public double AsDouble()
		{
			double dValue = 0;
			if(m_strValue != null && m_strValue.Length > 0)
			{
				try
				{
					dValue = Convert.ToDouble(m_strValue);
				}
				catch
				{
					dValue = 0;
				}
			}
			return dValue;
		}

		public float AsSingle()
		{
			float fValue = 0;
			if(m_strValue != null && m_strValue.Length > 0)
			{
				try
				{
					fValue = Convert.ToSingle(m_strValue);
				}
				catch
				{
					fValue = 0;
				}
			}
			return fValue;
		}
		
		/// <summary>
		/// Example: the name "Port" with the value "8080" gives "Port=8080"; an unset value gives
		/// "Port=".
		/// </summary>
		public string AsPair()
		{
			string sPair = Name + "=" + AsString();
			return sPair;
		}
		
		public void SetValue(string strValue)
		{
			// Null is stored as an empty string, so AsString and AsPair never see null from this
			// path.
			if (strValue == null)
				m_strValue = "";
			else
				m_strValue = strValue;
		}

		/// <summary>
		/// Stores the library helper's text for the flag, which AsBoolean reads back through the
		/// matching helper.
		/// </summary>
		public void SetValue(bool bValue)
		{
			m_strValue = COCHelper.BoolToString(bValue);
		}
		
		public void SetValue(double dValue)
		{
			m_strValue = dValue.ToString();
		}
		
		public void SetValue(float fValue)
		{
			m_strValue = fValue.ToString();
		}
		
		public void SetValue(int iValue)
		{
			m_strValue = iValue.ToString();
		}

		public void SetValue(long lValue)
		{
			m_strValue = lValue.ToString();
		}

		public string Name
		{ 
			get { return m_strName; }
			set { m_strName = value; }
		}
		
		/// <summary>
		/// Reads through AsString and writes through SetValue, so null written in comes back out as
		/// "".
		/// </summary>
		public string Value
		{ 
			get { return AsString(); }
			set { SetValue(value); }
		}
    }

    /// <summary>
    /// Holds parameters in CollectionBase's list in insertion order; nothing stops two entries from
    /// sharing a name.
    /// </summary>
    public class COCCommandParameters : CollectionBase
    {
        public COCCommandParameters()
        { }

        /// <summary>
        /// Returns the same instance on success, or null if the list throws.
        /// </summary>
        public COCCommandParameter Add(COCCommandParameter cmdParameter)
        {
            try
            {
                List.Add(cmdParameter);
                return cmdParameter;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each typed Add builds a new parameter and goes through the instance Add, so all of them
        /// share its null-on-failure result.
        /// </summary>
        public COCCommandParameter Add(string strName, string strValue)
        {
            try
            {
                return Add(new COCCommandParameter(strName, strValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(string strName, double dValue)
        {
            try
            {
                return Add(new COCCommandParameter(strName, dValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(string strName, float fValue)
        {
            try
            {
                return Add(new COCCommandParameter(strName, fValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(string strName, int iValue)
        {
            try
            {
                return Add(new COCCommandParameter(strName, iValue));
            }
            catch
            {
                return null;
            }
        }
        public COCCommandParameter Add(string strName, long lValue)
        {
            try
            {
                return Add(new COCCommandParameter(strName, lValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(string strName, bool bValue)
        {
            try
            {
                return Add(new COCCommandParameter(strName, bValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(EOCCommandParameters eCmdParameter, string strValue)
        {
            try
            {
                return Add(new COCCommandParameter(eCmdParameter, strValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(EOCCommandParameters eCmdParameter, double dValue)
        {
            try
            {
                return Add(new COCCommandParameter(eCmdParameter, dValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(EOCCommandParameters eCmdParameter, float fValue)
        {
            try
            {
                return Add(new COCCommandParameter(eCmdParameter, fValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(EOCCommandParameters eCmdParameter, int iValue)
        {
            try
            {
                return Add(new COCCommandParameter(eCmdParameter, iValue));
            }
            catch
            {
                return null;
            }
        }
        public COCCommandParameter Add(EOCCommandParameters eCmdParameter, long lValue)
        {
            try
            {
                return Add(new COCCommandParameter(eCmdParameter, lValue));
            }
            catch
            {
                return null;
            }
        }

        public COCCommandParameter Add(EOCCommandParameters eCmdParameter, bool bValue)
        {
            try
            {
                return Add(new COCCommandParameter(eCmdParameter, bValue));
            }
            catch
            {
                return null;
            }
        }

        public void Remove(COCCommandParameter cmdParameter)
        {
            try
            {
                // Removing a parameter that is not in the list throws inside CollectionBase; the
                // catch turns that into a silent no-op.
                List.Remove(cmdParameter);
            }
            catch
            { }
        }

        public bool Contains(COCCommandParameter cmdParameter)
        {
            return List.Contains(cmdParameter);
        }

        /// <summary>
        /// Returns null when no name matches, rather than throwing.
        /// </summary>
        public COCCommandParameter this[string strName]
        {
            get
            {
                return Find(strName);
            }
        }

        public COCCommandParameter this[EOCCommandParameters eCmdParameter]
        {
            get
            {
                return Find(eCmdParameter);
            }
        }
        
        public COCCommandParameter Find(string strName)
        {
            foreach (COCCommandParameter param in List)
            {
                // The comparison ignores case, so "port" matches "Port"; when names repeat, the
                // first match in insertion order wins.
                if (String.Compare(param.Name, strName, true) == 0) return param;
            }

            return null;
        }

        /// <summary>
        /// Searches by the enum's name, so it also finds entries that were added by string with
        /// that name.
        /// </summary>
        public COCCommandParameter Find(EOCCommandParameters eName)
        {
            return Find(eName.ToString());
        }

        public COCCommandParameter this[int index]
        {
            get
            {
                // An index outside 0 to Count-1 throws from the underlying list.
                return List[index] as COCCommandParameter;
            }
        }

        public int IndexOf(COCCommandParameter O)
        {
            return List.IndexOf(O);
        }
    }
}
