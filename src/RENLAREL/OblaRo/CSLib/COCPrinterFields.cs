/*
 * Models printable fields with an id, name, text, print flag and font size, and keeps them in a
 * sorted collection that is left unsorted on insert. Copy on the collection clears it and rebuilds
 * it from deep copies. Find looks fields up by id, by name, or by both, and name matching ignores
 * case.
 */
using System;
using System.Security.Cryptography;
using System.Drawing.Printing;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCPrinterField : IOCComparable
    {
        private int m_iId = 0;
        private string m_strName = "";
        private string m_strText = "";
        private string m_strPrintText = "";
        private Boolean m_bPrint = true;
        private Int16 m_sFontSize = 0;

        public COCPrinterField()
		{
		}

		/// <summary>
		/// A null source leaves the defaults in place: empty strings, Id 0, Print true and FontSize
		/// 0.
		/// </summary>
		public COCPrinterField(COCPrinterField O)
		{
			if(O != null)
			{
				Copy(O);
			}
		}
		
        public override string ToString()
        {
            return m_strName;
        }

		public void Copy(COCPrinterField O)
		{
            // Reads through the source's properties, so O must not be null.
            Id = O.Id; 
            Name = O.Name;
            Text = O.Text;
            Print = O.Print;
			FontSize = O.FontSize;
        }

		public int Compare(COCPrinterField O, Int64 lMode)
		{
			return -1;
		}

		/// <summary>
		/// The cast throws for any other IOCComparable, which is caught and gives -1.
		/// </summary>
		int IOCComparable.Compare(IOCComparable O, Int64 lMode)
		{
			try
			{
				return Compare((COCPrinterField)O, lMode);
			}
			catch
			{
			}
			
			return -1;
		}

        public int Id 
        {
            get                                 { return m_iId; }
            set                                 { m_iId = value;}
        }

        public string Name 
        {
            get                                 { return m_strName; }
            set                                 { m_strName = value;}
        }

        public string Text 
        {
            get                                 { return m_strText; }
            set                                 { m_strText = value;}
        }

		public string PrintText
		{
			get									{ return m_strPrintText; }
			set									{ m_strPrintText = value;}
		}

        public Boolean Print
        {
            get                                 { return m_bPrint; }
            set                                 { m_bPrint = value;}
        }

        public Int16 FontSize
        {
            get                                 { return m_sFontSize; }
            set                                 { m_sFontSize = value;}
        }
    }


    #region COCPrinterFields

    public class COCPrinterFields : COCSortedCollection
    {
        public COCPrinterFields()
        {
            KeepSorted = false;
            SysEventTrigger.Name = "PrinterFields";
        }

        /// <summary>
        /// Clears first, so a null or empty source leaves this collection empty; each item is
        /// copied through the copy constructor, so the two collections share no field objects.
        /// </summary>
        public void Copy(COCPrinterFields printJobFields)
        {
            Clear();
            if ((printJobFields != null) && (printJobFields.Count > 0))
            {
                foreach (COCPrinterField printJobField in printJobFields)
                {
                    Add(new COCPrinterField(printJobField));
                }
            }
        }

        /// <summary>
        /// Returns the added field, or null if the base add throws.
        /// </summary>
        new public COCPrinterField Add(COCPrinterField O)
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

        public void Remove(COCPrinterField printJobField)
        {
            try
            {
				base.Remove(printJobField);
            }
            catch
            {
            }
        }

        public bool Contains(COCPrinterField printJobField)
        {
            return base.Contains(printJobField);
        }

        public COCPrinterField this[int index]
        {
            get { return GetAt(index) as COCPrinterField; }
        }

		/// <summary>
		/// A positive iId must match Id, and a non-empty strName must also match Name; a zero or
		/// negative iId switches to name-only matching. With fields (3, "Header") and (3,
		/// "Footer"), Find(3, "footer") returns the second and Find(3, null) returns the first.
		/// </summary>
		public COCPrinterField Find(int iId, string strName)
		{
			foreach(COCPrinterField prtrField in this)
			{
				if(iId > 0)
				{
					if(iId == prtrField.Id)
					{
						if(strName != null && strName.Length > 0)
						{
							if(String.Compare(strName, prtrField.Name, true) == 0)
							{
								return prtrField;
							}
						}
						else
						{
							return prtrField;
						}
					}
				}
				else
				{
			    	if(String.Compare(strName, prtrField.Name, true) == 0)
					{
						return prtrField;
					}
				}
			}

			return null;
		}

		public COCPrinterField Find(int iId)
		{
			return Find(iId, null);
		}

		/// <summary>
		/// Passes -1 so that only the name branch runs.
		/// </summary>
		public COCPrinterField Find(string strName)
		{
			return Find(-1, strName);
		}

	}


#endregion
}
