/*
 * Keeps COCSourceFile objects in a COCSortedCollection ordered through a COCComparer, which defers
 * to each file's name-then-extension comparison. Fill scans a folder with one or more wildcard
 * filters and adds a COCSourceFile for each match. It switches KeepSorted off while adding and
 * sorts once at the end. Name lookups ignore case and return the first match.
 */
using System;
using System.IO;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCSourceFiles : COCSortedCollection
    {
        public COCSourceFiles()
            : base()
        {
            // The parameterless COCComparer leaves SortOn at 0.
            this.Comparer = new COCComparer();
            this.KeepSorted = true;
        }


        /// <summary>
        /// Returns null instead of throwing when the base Add fails.
        /// </summary>
        public COCSourceFile Add(COCSourceFile O)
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



        public void Remove(COCSourceFile O)
        {
            try
            {
                base.Remove(O);
            }
            catch { }
        }


        public bool Contains(COCSourceFile O)
        {
            return base.Contains(O);
        }


        public COCSourceFile Find(string strName)
        {
            if (m_aList != null)
            {
                foreach (COCSourceFile sf in m_aList)
                {
                    // Only the file name is compared, so for same-named files from two folders the
                    // first one stored is returned.
                    if (String.Compare(sf.Name, strName, true) == 0)
                        return sf;
                }
            }

            return null;
        }



        public int GetIndex(string strName)
        {
            COCSourceFile sf = null;

            // Returns -1 when no file has that name.
            if ((sf = this.Find(strName)) != null)
                return this.IndexOf(sf);
            
            return -1;
        }


        public COCSourceFile this[int index]
        {
            get { return this.GetAt(index) as COCSourceFile; }
        }


        public COCSourceFile this[string strName]
        {
            get { return this.Find(strName); }
        }


        /// <summary>
        /// Fill from a source folder based on the filter string given
        /// filter string can be comma, semi-colon or bar delimited filters
        /// </summary>
        /// <param name="strFolder"></param>
        /// <param name="strFilter">example: "*.doc,*.txt" </param>
        /// <returns> number added</returns>
        public long Fill(string strFolder, string strFilter, bool bClear)
        {
            // For example, the filter "*.doc;*.txt|*.pdf" splits into three patterns, and each is
            // searched separately.
            char[] Delims = new char[] { ',', ';', '|' };
            string[] aFilter;
            string[] aFile;
            long lAdded = 0;
            bool bKeepSorted = this.KeepSorted;

            this.KeepSorted = false;
            // Without bClear, new files join any already held. A file matched by two patterns, as
            // with "*.*,*.pdf", is added twice.
            if (bClear) this.Clear();

            if (strFolder != null && strFolder.Length > 0)
            {
                if (!strFolder.EndsWith("\\"))
                    strFolder += "\\";

                // A null or empty filter means every file.
                if (strFilter == null || strFilter.Length == 0) strFilter = "*.*";
                aFilter = strFilter.Split(Delims);
                if (aFilter != null && aFilter.GetUpperBound(0) >= 0)
                {
                    foreach (string strFilt in aFilter)
                    {
                        // A missing folder makes Directory.GetFiles throw out of Fill.
                        try
                        {
                            aFile = Directory.GetFiles(strFolder, strFilt);
                        }
                        catch
                        {
                            if (bKeepSorted)
                            {
                                this.KeepSorted = true;
                                this.Sort();
                            }
                            throw;
                        }
                        if (aFile != null && aFile.GetUpperBound(0) >= 0)
                        {
                            foreach (string strFile in aFile)
                            {
                                this.Add(new COCSourceFile(strFile));
                                lAdded++;
                            }
                        }
                    }
                }
            }

            // Sorting happens only if KeepSorted was on at entry. Otherwise the files stay in the
            // order they were found.
            if (bKeepSorted)
            {
                this.KeepSorted = true;
                this.Sort();
            }

            return lAdded;
        }



    }
}
