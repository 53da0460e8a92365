/*
 * Reads typed column values from a DbDataReader so that conversion errors do not escape to the
 * caller. Each typed getter returns a caller-supplied default when the reader is null, the index
 * is negative, the column is DBNull or any exception is thrown, and an optional ref flag reports
 * whether the value was really read. GetValue normalizes what the reader hands back: it parses
 * dates held as text and decimals in the current culture, and narrows Int64 to Int32. GetString
 * formats that value as text, and the integer, long, single and double getters parse the text back
 * with Convert, while the date and boolean getters call the reader directly. Each getter comes as
 * static overloads that take a reader and instance overloads that pass the wrapped reader field.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Data.SqlClient;

namespace RENLAREL.OblaRo.Database
{
    /// <summary>
    /// Wraps at most one reader and only reads the row it is currently on, so the caller must
    /// position the reader before calling any getter.
    /// </summary>
    public class COCSafeDbReader
    {
        // create some individual getter functions for the COCSafeDbReader class
        // that prevent type mismatch exceptions.
        public COCSafeDbReader(DbDataReader oleDbReader)
        {
            // The reader is never advanced, closed or disposed by this class; the caller keeps
            // ownership of it.
            m_oleDbReader = oleDbReader;
        }

        /// <summary>
        /// Leaves the reader null until OleDbReader is set; instance getters called before that
        /// take the null-reader path and return their default with the flag false.
        /// </summary>
        public COCSafeDbReader()
        {
        }

        /// <summary>
        /// Can be reassigned so one wrapper is reused across readers; the new value is not checked.
        /// </summary>
        public DbDataReader OleDbReader
        {
            get { return m_oleDbReader; }
            set { m_oleDbReader = value; }
        }

        /// <summary>
        /// The column's value as the Jet engine returned it: Int32 for integer columns (the auto id
        /// included), Int16, Double, DateTime, String or DBNull. The engine's stand-in keeps dates
        /// as the text they were written with (DateTime.ToString() or a parameter), and decimals
        /// in the current culture's format, so both are parsed here.
        /// </summary>
        public static object GetValue(DbDataReader dbReader, int iIndex)
        {
            // Runs before the null test, so an index outside the row's columns throws here;
            // GetValue has no catch, so direct callers see that exception, while GetString turns
            // it into an invalid result.
            Type fieldType = dbReader.GetFieldType(iIndex);
            object objValue = null;

            if (dbReader.IsDBNull(iIndex))
                return DBNull.Value;
            // Tries the current culture first and the invariant culture second, so under a
            // day-first culture such as de-DE the text "12/31/2020" fails the first parse and then
            // reads as 31 December through the invariant culture; text that fits neither makes
            // DateTime.Parse throw FormatException, which is not caught here.
            if (fieldType == typeof(DateTime))
            {
                DateTime dtValue;
                string strValue = dbReader.GetString(iIndex);
                if (DateTime.TryParse(strValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue) == false)
                    dtValue = DateTime.Parse(strValue, CultureInfo.InvariantCulture);
                return dtValue;
            }
            // Reparses only when the decimal separator is not "."; with "," as separator the text
            // "2,5" becomes 2.5, and with "." the provider's own value below is used unchanged.
            if (fieldType == typeof(Double) && NumberFormatInfo.CurrentInfo.NumberDecimalSeparator != ".")
            {
                // An InvalidCastException, meaning the column cannot be read as a string, falls
                // through to the plain GetValue call below; a FormatException from Parse is not
                // caught and reaches the caller.
                try { return Double.Parse(dbReader.GetString(iIndex), CultureInfo.CurrentCulture); }
                catch (InvalidCastException) { }
            }
            objValue = dbReader.GetValue(iIndex);
            // Narrows Int64 so integer columns surface as Int32; Convert.ToInt32 throws
            // OverflowException for values outside the Int32 range, such as 3000000000.
            if (objValue is Int64)
                return Convert.ToInt32(objValue);
            return objValue;
        }

        /// <summary>
        /// Core of every string overload: rbIsValid is true only when a non-null value was read and
        /// formatted, and on any failure the result is strDefault, or "" when strDefault is null.
        /// For example, a DBNull column with strDefault "n/a" returns "n/a" with rbIsValid false.
        /// </summary>
        public static string GetString(DbDataReader dbReader, int iIndex, string strDefault, ref bool rbIsValid)
        {
            string strRes = "";

            try
            {
                // Cleared first so the flag never keeps a true value from the caller when an
                // exception skips the assignment below.
                rbIsValid = false;

                // Only the lower bound of iIndex is checked; an index past the last column makes
                // GetValue throw, and the catch turns that into an invalid result.
                if ((dbReader != null) && (iIndex >= 0) && !dbReader.IsDBNull(iIndex))
                {
                    // ToString formats DateTime and Double values in the current culture, and the
                    // numeric getters rely on this when they parse the text back with Convert.
                    strRes = GetValue(dbReader, iIndex).ToString();
                    rbIsValid = true;
                }
            }
            catch
            {
                rbIsValid = false;
            }

            if (rbIsValid == false)
            {
                if (strDefault != null)
                {
                    strRes = strDefault;
                }
                else
                {
                    strRes = "";
                }
            }

            return strRes;
        }

        /// <summary>
        /// The shorter overloads differ only in their defaults: a missing strDefault means "", and
        /// a missing flag becomes a local value that is thrown away.
        /// </summary>
        public static string GetString(DbDataReader dbReader, int iIndex, string strDefault)
        {
            bool bIsValid = false;
            return GetString(dbReader, iIndex, strDefault, ref bIsValid);
        }

        public static string GetString(DbDataReader dbReader, int iIndex)
        {
            return GetString(dbReader, iIndex, "");
        }

        public static string GetString(DbDataReader dbReader, int iIndex, ref bool rbIsValid)
        {
            return GetString(dbReader, iIndex, "", ref rbIsValid);
        }

        /// <summary>
        /// Instance overloads pass the wrapped reader to the static versions; with no reader set,
        /// they return the default.
        /// </summary>
        public string GetString(int iIndex, string strDefault, ref bool rbIsValid)
        {
            return GetString(m_oleDbReader, iIndex, strDefault, ref rbIsValid);
        }

        public string GetString(int iIndex, string strDefault)
        {
            bool bIsValid = false;
            return GetString(m_oleDbReader, iIndex, strDefault, ref bIsValid);
        }

        public string GetString(int iIndex, ref bool rbIsValid)
        {
            return GetString(m_oleDbReader, iIndex, ref rbIsValid);
        }

        public string GetString(int iIndex)
        {
            return GetString(m_oleDbReader, iIndex);
        }

        // ------------------------------------ GetInteger ------------------------------------
        public static int GetInteger(DbDataReader dbReader, int iIndex, int iDefault, ref bool rbIsValid)
        {
            string strRes = "";
            int iRes = iDefault;
            // Passes "" as the default, so an empty result means null, unreadable or truly empty
            // text, and in each case iDefault is returned; for empty text in a non-null column,
            // GetString has already set rbIsValid true and it stays true.
            strRes = GetString(dbReader, iIndex, "", ref rbIsValid);

            if (strRes.Length > 0)
            {
                if (rbIsValid)
                {
                    try
                    {
                        // Convert.ToInt32 parses with the current culture and accepts only whole
                        // numbers: "42" gives 42, while "3.5" or "3,5" from a Double column throws
                        // and yields iDefault with rbIsValid false.
                        iRes = Convert.ToInt32(strRes);
                    }
                    catch
                    {
                        iRes = iDefault;
                        rbIsValid = false;
                    }
                }
            }

            return iRes;
        }

        public static int GetInteger(DbDataReader dbReader, int iIndex, int iDefault)
        {
            bool bIsValid = false;
            return GetInteger(dbReader, iIndex, iDefault, ref bIsValid);
        }

        public static int GetInteger(DbDataReader dbReader, int iIndex, ref bool rbIsValid)
        {
            return GetInteger(dbReader, iIndex, 0, ref rbIsValid);
        }

        public static int GetInteger(DbDataReader dbReader, int iIndex)
        {
            return GetInteger(dbReader, iIndex, 0);
        }

        public int GetInteger(int iIndex, int iDefault, ref bool rbIsValid)
        {
            return GetInteger(m_oleDbReader, iIndex, iDefault, ref rbIsValid);
        }

        public int GetInteger(int iIndex, int iDefault)
        {
            return GetInteger(m_oleDbReader, iIndex, iDefault);
        }

        public int GetInteger(int iIndex, ref bool rbIsValid)
        {
            return GetInteger(m_oleDbReader, iIndex, ref rbIsValid);
        }

        public int GetInteger(int iIndex)
        {
            return GetInteger(m_oleDbReader, iIndex);
        }

        // ------------------------------------ GetLong ------------------------------------
        public static long GetLong(DbDataReader dbReader, int iIndex, long lDefault, ref bool rbIsValid)
        {
            string strRes = "";
            long lRes = lDefault; ;
            // Follows the same flow as GetInteger, with Convert.ToInt64 as the parser.
            strRes = GetString(dbReader, iIndex, "", ref rbIsValid);

            if (strRes.Length > 0)
            {
                if (rbIsValid)
                {
                    try
                    {
                        // For example, "-17" gives -17; fractional text throws FormatException and
                        // returns lDefault with rbIsValid false.
                        lRes = Convert.ToInt64(strRes);
                    }
                    catch
                    {
                        lRes = lDefault;
                        rbIsValid = false;
                    }
                }
            }

            return lRes;
        }

        public static long GetLong(DbDataReader dbReader, int iIndex, long lDefault)
        {
            bool bIsValid = false;
            return GetLong(dbReader, iIndex, lDefault, ref bIsValid);
        }

        public static long GetLong(DbDataReader dbReader, int iIndex, ref bool rbIsValid)
        {
            return GetLong(dbReader, iIndex, 0, ref rbIsValid);
        }

        public static long GetLong(DbDataReader dbReader, int iIndex)
        {
            return GetLong(dbReader, iIndex, 0);
        }

        public long GetLong(int iIndex, long lDefault, ref bool rbIsValid)
        {
            return GetLong(m_oleDbReader, iIndex, lDefault, ref rbIsValid);
        }

        public long GetLong(int iIndex, long lDefault)
        {
            return GetLong(m_oleDbReader, iIndex, lDefault);
        }

        public long GetLong(int iIndex, ref bool rbIsValid)
        {
            return GetLong(m_oleDbReader, iIndex, ref rbIsValid);
        }

        public long GetLong(int iIndex)
        {
            return GetLong(m_oleDbReader, iIndex);
        }

        // ------------------------------------ GetSingle ------------------------------------
        public static float GetSingle(DbDataReader dbReader, int iIndex, float fDefault, ref bool rbIsValid)
        {
            string strRes = "";
            float iRes = fDefault;
            strRes = GetString(dbReader, iIndex, "", ref rbIsValid);

            if (strRes.Length > 0)
            {
                if (rbIsValid)
                {
                    try
                    {
                        // Convert.ToSingle parses in the current culture, the same culture
                        // GetString used to format a Double, so 2.5 read under a "," culture
                        // travels as "2,5" and comes back as 2.5f.
                        iRes = Convert.ToSingle(strRes);
                    }
                    catch
                    {
                        iRes = fDefault;
                        rbIsValid = false;
                    }
                }
            }

            return iRes;
        }

        public static float GetSingle(DbDataReader dbReader, int iIndex, float fDefault)
        {
            bool bIsValid = false;
            return GetSingle(dbReader, iIndex, fDefault, ref bIsValid);
        }

        public static float GetSingle(DbDataReader dbReader, int iIndex, ref bool rbIsValid)
        {
            return GetSingle(dbReader, iIndex, 0, ref rbIsValid);
        }

        public static float GetSingle(DbDataReader dbReader, int iIndex)
        {
            return GetSingle(dbReader, iIndex, 0);
        }

        public float GetSingle(int iIndex, float fDefault, ref bool rbIsValid)
        {
            return GetSingle(m_oleDbReader, iIndex, fDefault, ref rbIsValid);
        }

        public float GetSingle(int iIndex, float fDefault)
        {
            return GetSingle(m_oleDbReader, iIndex, fDefault);
        }

        public float GetSingle(int iIndex, ref bool rbIsValid)
        {
            return GetSingle(m_oleDbReader, iIndex, ref rbIsValid);
        }

        public float GetSingle(int iIndex)
        {
            return GetSingle(m_oleDbReader, iIndex);
        }

        // ------------------------------------ GetDouble ------------------------------------
        public static Double GetDouble(DbDataReader dbReader, int iIndex, Double dDefault, ref bool rbIsValid)
        {
            string strRes = "";
            Double dRes = dDefault;
            strRes = GetString(dbReader, iIndex, "", ref rbIsValid);

            if (strRes.Length > 0)
            {
                if (rbIsValid)
                {
                    try
                    {
                        // Round trip through text: the Double from GetValue is formatted by
                        // ToString and parsed again here, both in the current culture; a Boolean
                        // column's "True" fails here and returns dDefault with rbIsValid false.
                        dRes = Convert.ToDouble(strRes);
                    }
                    catch
                    {
                        dRes = dDefault;
                        rbIsValid = false;
                    }
                }
            }

            return dRes;
        }

        public static Double GetDouble(DbDataReader dbReader, int iIndex, Double dDefault)
        {
            bool bIsValid = false;
            return GetDouble(dbReader, iIndex, dDefault, ref bIsValid);
        }

        public static Double GetDouble(DbDataReader dbReader, int iIndex, ref bool rbIsValid)
        {
            return GetDouble(dbReader, iIndex, 0, ref rbIsValid);
        }

        public static Double GetDouble(DbDataReader dbReader, int iIndex)
        {
            return GetDouble(dbReader, iIndex, 0);
        }

        public Double GetDouble(int iIndex, Double dDefault, ref bool rbIsValid)
        {
            return GetDouble(m_oleDbReader, iIndex, dDefault, ref rbIsValid);
        }

        public Double GetDouble(int iIndex, Double dDefault)
        {
            return GetDouble(m_oleDbReader, iIndex, dDefault);
        }

        public Double GetDouble(int iIndex, ref bool rbIsValid)
        {
            return GetDouble(m_oleDbReader, iIndex, ref rbIsValid);
        }

        public Double GetDouble(int iIndex)
        {
            return GetDouble(m_oleDbReader, iIndex);
        }

        // ------------------------------------ GetDateTime ------------------------------------
        public static DateTime GetDateTime(DbDataReader dbReader, int iIndex, DateTime dtDefault, ref bool rbIsValid)
        {
            // This starting value is never returned: a successful read replaces it, and every
            // failure replaces it with dtDefault.
            DateTime dtRes = DateTime.Parse("01-01-1980");
            try
            {
                rbIsValid = false;

                if ((dbReader != null) && (iIndex >= 0) && !dbReader.IsDBNull(iIndex))
                {
                    // Reads the reader's DateTime directly instead of going through GetValue, so
                    // the text parsing done there does not apply; a column the reader cannot
                    // return as a DateTime throws and falls back to dtDefault.
                    dtRes = dbReader.GetDateTime(iIndex);
                    rbIsValid = true;
                }
            }
            catch
            {
                rbIsValid = false;
            }

            if (rbIsValid == false)
            {
                dtRes = dtDefault;
            }

            return dtRes;
        }

        public static DateTime GetDateTime(DbDataReader dbReader, int iIndex, DateTime dtDefault)
        {
            bool bIsValid = false;
            return GetDateTime(dbReader, iIndex, dtDefault, ref bIsValid);
        }

        public static DateTime GetDateTime(DbDataReader dbReader, int iIndex, ref bool rbIsValid)
        {
            // The default passed on is the date that DateTime.Parse makes of "01-01-1980" in the
            // current culture, not DateTime.MinValue.
            return GetDateTime(dbReader, iIndex, DateTime.Parse("01-01-1980"), ref rbIsValid);
        }

        public static DateTime GetDateTime(DbDataReader dbReader, int iIndex)
        {
            bool bIsValid = false;
            return GetDateTime(dbReader, iIndex, ref bIsValid);
        }

        public DateTime GetDateTime(int iIndex, DateTime dtDefault, ref bool rbIsValid)
        {
            return GetDateTime(m_oleDbReader, iIndex, dtDefault, ref rbIsValid);
        }

        public DateTime GetDateTime(int iIndex, DateTime dtDefault)
        {
            return GetDateTime(m_oleDbReader, iIndex, dtDefault);
        }

        public DateTime GetDateTime(int iIndex, ref bool rbIsValid)
        {
            return GetDateTime(m_oleDbReader, iIndex, ref rbIsValid);
        }

        public DateTime GetDateTime(int iIndex)
        {
            return GetDateTime(m_oleDbReader, iIndex);
        }

        // ------------------------------------ GetBoolean ------------------------------------
        public static bool GetBoolean(DbDataReader dbReader, int iIndex, bool bDefault, ref bool rbIsValid)
        {
            bool bRes = false;

            try
            {
                rbIsValid = false;

                if ((dbReader != null) && (iIndex >= 0) && !dbReader.IsDBNull(iIndex))
                {
                    // Like GetDateTime, this uses the reader's own typed getter rather than
                    // GetValue; a column the provider cannot return as a bool throws and yields
                    // bDefault.
                    bRes = dbReader.GetBoolean(iIndex);
                    rbIsValid = true;
                }
            }
            catch
            {
                rbIsValid = false;
            }


            // bRes starts false but is replaced by bDefault on every failure, so false is returned
            // only when the column holds it or when it is the chosen default.
            if (rbIsValid == false)
            {
                bRes = bDefault;
            }

            return bRes;
        }

        public static bool GetBoolean(DbDataReader dbReader, int iIndex, bool bDefault)
        {
            bool bIsValid = false;
            return GetBoolean(dbReader, iIndex, bDefault, ref bIsValid);
        }

        public static bool GetBoolean(DbDataReader dbReader, int iIndex, ref bool rbIsValid)
        {
            return GetBoolean(dbReader, iIndex, false, ref rbIsValid);
        }

        public static bool GetBoolean(DbDataReader dbReader, int iIndex)
        {
            return GetBoolean(dbReader, iIndex, false);
        }

        public bool GetBoolean(int iIndex, bool bDefault, ref bool rbIsValid)
        {
            return GetBoolean(m_oleDbReader, iIndex, bDefault, ref rbIsValid);
        }

        public bool GetBoolean(int iIndex, bool bDefault)
        {
            return GetBoolean(m_oleDbReader, iIndex, bDefault);
        }

        public bool GetBoolean(int iIndex, ref bool rbIsValid)
        {
            return GetBoolean(m_oleDbReader, iIndex, ref rbIsValid);
        }

        public bool GetBoolean(int iIndex)
        {
            return GetBoolean(m_oleDbReader, iIndex);
        }

        /// <summary>
        /// Shared by all instance overloads; it is set by the first constructor or by the
        /// OleDbReader setter, and is null otherwise.
        /// </summary>
        private DbDataReader m_oleDbReader;
    }
}
