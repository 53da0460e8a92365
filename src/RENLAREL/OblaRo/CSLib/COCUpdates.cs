/*
 * Holds the list of available updates together with the application folder, and moves them between
 * that list and an XML settings file. Loading clears the list and reads numbered update sections
 * from 1 up to the first one that is missing or has no file name. Saving renumbers the updates 1,
 * 2, 3 in enumeration order before writing them, so the sections on disk stay contiguous and the
 * next load finds all of them. The file-path overloads wrap this with opening, deleting and saving
 * the settings file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// Summary description for OCUpdates.
    /// </summary>
    public class COCUpdates : COCSortedCollection
    {
        private const string UPDATES_OBLARO_APP_GROUP_NAME = "OblaRoApp";
        private const string UPDATES_OBLARO_APP_FOLDER_KEY = "Folder";

        private string m_strOblaRoAppFolder = "";

        public COCUpdates()
        {
            Comparer = new COCComparer();
            KeepSorted = false;
        }

        #region Basic Functions

        public COCUpdate Add(COCUpdate O)
        {
            // Any exception from the base collection is swallowed and reported by returning null
            // instead of the update.
            try
            {
                base.Add(O);
                return O;
            }
            catch
            {
            }

            return null;
        }

        public void Remove(COCUpdate O)
        {
            try
            {
                base.Remove(O);
            }
            catch
            {
            }
        }

        public bool Contains(COCUpdate O)
        {
            return base.Contains(O);
        }

        public COCUpdate this[int index]
        {
            get { return GetAt(index) as COCUpdate; }
        }

        #endregion

        #region Save And Load

        public void Load(Xml.COCXmlSettings xmlSettings)
        {
            COCUpdate pUpdate = null;

            // The list is emptied before reading, so a read that stops early leaves only the
            // updates read up to that point.
            Clear();

            xmlSettings.SetGroup(UPDATES_OBLARO_APP_GROUP_NAME);
            OblaRoAppFolder = (string)xmlSettings.Read(UPDATES_OBLARO_APP_FOLDER_KEY, "");

            // At most 99 updates are read, Ids 1 through 99; a gap, such as a missing section 4,
            // hides every update after it.
            for (int iIndex = 1; iIndex < 100; iIndex++)
            {
                pUpdate = new COCUpdate(iIndex);
                if (!pUpdate.Load(xmlSettings))
                    return;

                Add(pUpdate);
            }            
        }

        public void Load(string strFileSpec)
        {
            Xml.COCXmlSettings pXmlSettings = null;

            try
            {
                // A missing or unopenable file leaves the current list untouched, since Clear only
                // runs inside the settings-object overload; any exception is swallowed.
                if (File.Exists(strFileSpec))
                {
                    pXmlSettings = new Xml.COCXmlSettings();
                    if (pXmlSettings.Open(strFileSpec))
                        Load(pXmlSettings);
                }
            }
            catch
            {
            }
        }

        public void Save(Xml.COCXmlSettings xmlSettings)
        {
            int iOCUpdateIndex = 1;

            if (OblaRoAppFolder.Length > 0)
            {
                xmlSettings.SetGroup(UPDATES_OBLARO_APP_GROUP_NAME);
                xmlSettings.Write(UPDATES_OBLARO_APP_FOLDER_KEY, OblaRoAppFolder);
            }

            foreach (COCUpdate p in this)
            {
                try
                {
                    // Ids are overwritten on the live objects, so after saving each update's Id
                    // matches its position, starting at 1.
                    p.Id = iOCUpdateIndex;
                    iOCUpdateIndex++;

                    p.Save(xmlSettings);
                }
                catch
                {
                }
            }
        }

        public bool Save(string strFileSpec)
        {
            Xml.COCXmlSettings pXmlSettings = null;
            bool bSuccess = false;

            try
            {
                if (File.Exists(strFileSpec))
                {
                    try
                    {
                        // The existing file is removed before a new one is opened at the same
                        // path; a failed delete is ignored and saving continues.
                        File.Delete(strFileSpec);
                    }
                    catch { }
                }

                pXmlSettings = new Xml.COCXmlSettings();
                if (pXmlSettings.Open(strFileSpec))
                {
                    Save(pXmlSettings);
                    bSuccess = pXmlSettings.Save();
                    pXmlSettings.Close();
                }
            }
            catch(Exception e)
            {
                // Exceptions here are shown to the user in a message box and the method returns
                // false.
                MessageBox.Show(e.ToString());
            }

            return bSuccess;
        }
        #endregion

        public COCUpdate Find(int iId)
        {
            COCUpdate pResult = null;

            foreach (COCUpdate pUpdate in this)
            {
                if (pUpdate.Id == iId)
                {
                    pResult = pUpdate;
                    break;
                }
            }

            return pResult;
        }

        public COCUpdate Find(string userGroup)
        {
            COCUpdate pResult = null;

            foreach (COCUpdate pUpdate in this)
            {
                // Matching ignores case, and the first match in enumeration order wins; the result
                // is null if none matches.
                if (String.Compare(pUpdate.UserGroup, userGroup, true) == 0)
                {
                    pResult = pUpdate;
                    break;
                }
            }

            return pResult;
        }

        #region Properties

        public string OblaRoAppFolder
        {
            get { return m_strOblaRoAppFolder; }
            set { m_strOblaRoAppFolder = value; }
        }

        #endregion
    }
}
