/*
 * Keeps numbered folder path profiles in the library's sorted collection and moves them to and
 * from XML settings. Load rebuilds the list by asking each id in turn, from 1 upward, to load
 * itself, and it stops at the first id that fails. Save asks each profile to save itself. A new
 * profile gets an id one above the highest present and a default "PATH MAP" name. Profiles can be
 * found by id, or by name without regard to case.
 */
using System;
using System.Collections;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
    public class COCFolderProfiles : COCSortedCollection
    {
        public COCFolderProfiles()
        {
            Comparer = new COCComparer();
            KeepSorted = false;
        }

        public COCFolderProfile Add(COCFolderProfile folderProfile)
        {
            try
            {
                base.Add(folderProfile);
                return folderProfile;
            }
            catch
            {
                return null;
            }
        }

        public COCFolderProfile Add()
        {
            // Example: with profiles 1 and 3 present, the new profile gets id 4 and the name "PATH
            // MAP 4".
            int iMaxId = 0;
            COCFolderProfile folderProfile = null;
            COCFolderProfile result;

            try
            {
                foreach (COCFolderProfile folderProf in this)
                {
                    if (folderProf.Id > iMaxId)
                        iMaxId = folderProf.Id;
                }

                folderProfile = new COCFolderProfile(iMaxId + 1);
                folderProfile.Name = "PATH MAP " + folderProfile.Id;
                result = Add(folderProfile);
            }
            catch
            {
                result = null;
            }

            return result;
        }


        public void Remove(COCFolderProfile folderProfile)
        {
            try
            {
                base.Remove(folderProfile);
            }
            catch
            { }
        }

        public bool Contains(COCFolderProfile folderProfile)
        {
            return base.Contains(folderProfile);
        }

        public COCFolderProfile this[int index]
        {
            get
            {
                return GetAt(index) as COCFolderProfile;
            }
        }

        public void Load(COCXmlSettings xmlSettings)
        {
            COCFolderProfile ocFolderProfile = null;

            // Clearing first means a load replaces the list rather than appending to it.
            Clear();
            // Ids must be contiguous: if 1, 2 and 4 exist, loading stops after 2 and profile 4 is
            // never read. The bound caps the loop at 99999.
            for (int iId = 1; iId < 100000; iId++)
            {
                ocFolderProfile = new COCFolderProfile(iId, "");
                if (!ocFolderProfile.Load(xmlSettings))
                {
                    return;
                }
                Add(ocFolderProfile);
            }
        }

        public void Save(COCXmlSettings xmlSettings)
        {
            foreach (COCFolderProfile folderProf in this)
            {
                // Each save is caught on its own, so one failing profile does not stop the rest.
                try
                {
                    folderProf.Save(xmlSettings);
                }
                catch
                { }
            }
        }

        public COCFolderProfile Find(int iId)
        {
            foreach (COCFolderProfile folderProf in this)
            {
                if (folderProf.Id == iId)
                {
                    return folderProf;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first name match, or null if none matches.
        /// </summary>
        public COCFolderProfile Find(string strName)
        {
            foreach (COCFolderProfile folderProf in this)
            {
                if (String.Compare(folderProf.Name, strName, true) == 0)
                {
                    return folderProf;
                }
            }

            return null;
        }
    }
}
