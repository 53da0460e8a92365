/*
 * Describes one file on disk by its full path and file name. It also holds three case-record
 * slots, registered and temporary flags, and two untyped owner references that callers fill in. It
 * implements IOCComparable so COCComparer can order files by the name without extension and then
 * by the extension, both compared through COCHelper.StrCompare with the ignore-case flag set.
 */
using System.IO;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCSourceFile : IOCComparable
	{
		string m_strName = "";
		string m_strFullPath = "";
		ICxCaseRecord m_IL1Record;
		ICxCaseRecord m_IL2Record;
		ICxCaseRecord m_IL3Record;
		bool m_bIsRegistered;
		bool m_bIsTemporary;

		object m_owner1, m_owner2;

		/// <summary>
		/// Name and path stay empty, so NameWithoutExtension and Extension return empty strings.
		/// </summary>
		public COCSourceFile()
		{}


        public COCSourceFile(string strPath)
		{
			Initialize(strPath);
		}


        public void Initialize(string strPath)
		{
			// A null or empty path leaves both fields as they were. Name is the last part of the
			// path, so "C:\docs\0012 Letter.pdf" gives "0012 Letter.pdf".
			if (strPath != null && strPath.Length > 0)
			{
				this.m_strFullPath = strPath;
				this.m_strName = Path.GetFileName(strPath);
			}	
		}


        /// <summary>
        /// Compare this to another source file for sorting
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="lMode"></param>
        /// <returns> -1 | 0 | 1</returns>
        public int Compare(COCSourceFile sourceFile, long lMode)
        {
            int iCompare = -1;

            // The extension only breaks ties, so "report.txt" and "REPORT.doc" are ordered by
            // comparing ".txt" with ".doc".
            iCompare = COCHelper.StrCompare(this.NameWithoutExtension, sourceFile.NameWithoutExtension, true);
            if (iCompare == 0)
            {
                iCompare = COCHelper.StrCompare(this.Extension, sourceFile.Extension, true);
            }

            return iCompare;
        }


        int IOCComparable.Compare(IOCComparable O, long lMode)
		{
            // Any other IOCComparable, or null, fails in the cast or the compare and gives -1.
            try { return this.Compare((COCSourceFile)O, lMode);}
			catch{return -1;}
        }

		public string FullPath { get { return m_strFullPath; } set {m_strFullPath = value;} }
		public string Name { get { return this.m_strName; } set { m_strName = value; } }
		
		public string NameWithoutExtension 
		{ 
			get 
			{
                return (m_strName.Length > 0)
                    ? Path.GetFileNameWithoutExtension(m_strName)
                    : "";
			}
		}
		
		/// <summary>
		/// Path.GetExtension keeps the leading dot, as in ".pdf", and gives an empty string for a
		/// name without one.
		/// </summary>
		public string Extension 
		{ 
			get 
			{
				return (m_strName.Length > 0) 
					? Path.GetExtension(m_strName)
					: "";
			}
		}


        public ICxCaseRecord IL1Record
        {
            get { return m_IL1Record; }
            set { m_IL1Record = value; }
        }


        public ICxCaseRecord IL2Record
        {
            get { return m_IL2Record; }
            set { m_IL2Record = value; }
        }


        public ICxCaseRecord IL3Record
        {
            get { return m_IL3Record; }
            set { m_IL3Record = value; }
        }


        public bool IsRegistered
        {
            get { return m_bIsRegistered; }
            set { m_bIsRegistered = value; }
        }


        public bool IsTemporary
        {
            get { return m_bIsTemporary; }
            set { m_bIsTemporary = value; }
        }


        public object Owner1
        {
            get { return this.m_owner1; }
            set { this.m_owner1 = value; }
        }


        public object Owner2
        {
            get { return this.m_owner2; }
            set { this.m_owner2 = value; }
        }
    }
}
