/*
 * Models a folder of source files as a tree: each COCSourceFolder has a name and full path, a
 * collection of files, a collection of subfolders, bit flags, and references to a case record and
 * two owners. Folders are built from a path or from a list of file paths. They are then filled
 * from disk with GetFiles, or filtered with FillRegistrationSources, which keeps only files that
 * the given source types recognise and scans the disk below each existing subfolder to add
 * matching files and folders. The counting methods and GetAllFilenames recurse through SubFolders.
 * COCSourceFolders is the typed list that holds subfolders, with lookups by name, media type and
 * source type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace RENLAREL.OblaRo.CSLib
{
    //========================================================================================================================
    public class COCSourceFolder
    {
        // Member Data
        private EOCSourceTypes m_eSourceType;
        private EOCMediaTypes m_eMediaType;
        private string m_strName = "";
        private string m_strFullPath = "";
        private string m_strAppendName = "";
        private string m_strExtractedId = "";
        /// <summary>
        /// Bit field read and written by GetFlag and SetFlag; bits 1, 2 and 4 back IsRegistered,
        /// SelectedForRegistration and UserDefined.
        /// </summary>
        private long m_lFlags = 0;

        /// <summary>
        /// Both collections are created here and never reassigned in this class, so Files and
        /// SubFolders do not return null for these objects.
        /// </summary>
        private COCSourceFiles m_aFiles = new COCSourceFiles();
        private COCSourceFolders m_aSubFolders = new COCSourceFolders();

        private ICxCaseRecord m_IL1Record;

        /// <summary>
        /// Stored for callers and returned by Owner1 and Owner2; this class never reads them
        /// itself.
        /// </summary>
        private object m_owner1;
        private object m_owner2;

        //--------------------------------------------------------------------------------------------------------------------
        public COCSourceFolder()
        {
        }

        //--------------------------------------------------------------------------------------------------------------------
        public COCSourceFolder( string fullPath )
        {
            Initialize( fullPath );
        }

        //--------------------------------------------------------------------------------------------------------------------
        public COCSourceFolder( Array fileSpecs )
        {
            Initialize( fileSpecs );
        }

        //--------------------------------------------------------------------------------------------------------------------
        public void Initialize( string fullPath )
        {
            // The standard slashes
            char[] trimChars = new char[2] { '\\', '/' };

            // An empty path leaves the name and path unchanged, so the object keeps whatever it
            // already had.
            if( fullPath.Length > 0 )
            {
                // Trailing slashes are trimmed so that GetFileName sees the last segment:
                // 'C:\Data\Case\' becomes 'C:\Data\Case', with the name 'Case'.
                m_strFullPath = fullPath.TrimEnd( trimChars );
                m_strName = Path.GetFileName( m_strFullPath );

                // A root such as 'C:\' trims to 'C:', for which GetFileName returns an empty
                // string, so the whole trimmed path becomes the name.
                if( m_strName.Length == 0 )
                {
                    m_strName = m_strFullPath;
                }
            }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public void Initialize( System.Array fileSpecs )
        {
            // The foreach casts each element to string; any file whose COCSourceFile construction
            // throws is skipped without notice.
            foreach( string fileSpec in fileSpecs )
            {
                try
                {
                    Files.Add( new COCSourceFile( fileSpec ) );
                }
                catch
                {
                }
            }

            // Only the first file that was added decides the folder path; if no file was added,
            // the path stays unset.
            if( Files.Count > 0 )
            {
                Initialize( Path.GetDirectoryName( Files[ 0 ].FullPath ) );
            }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public void Clear()
        {
            // Exceptions while clearing are swallowed, so Clear does not throw; flags, types,
            // extracted id, append name and owners are left as they were.
            try
            {
                m_strFullPath = "";
                m_strName = "";
                m_IL1Record = null;

                if( m_aFiles != null )
                {
                    m_aFiles.Clear();
                }

                if( m_aSubFolders != null )
                {
                    m_aSubFolders.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Collects bare file names depth-first, subfolders before this folder's own files; names
        /// are not made unique, so the same name from two folders appears twice.
        /// </summary>
        public IEnumerable<string> GetAllFilenames()
        {
            List<string> retVal = new List<string>();
            
            if( SubFolders.Count > 0 )
            {
                foreach( COCSourceFolder folder in SubFolders )
                {
                    retVal.AddRange( folder.GetAllFilenames() );
                }
            }

            if( Files.Count > 0 )
            {
                foreach( COCSourceFile file in Files )
                {
                    retVal.Add( Path.GetFileName( file.FullPath ) );
                }
            }

            return retVal;
        }
        
        //--------------------------------------------------------------------------------------------------------------------
        public long GetTotalFiles( bool bSubFolders )
        {
            // With bSubFolders false only this folder's own files count. For example, 3 files here
            // and 2 in one subfolder give 5 with true and 3 with false.
            long lFiles = 0;

            if( bSubFolders && SubFolders != null && SubFolders.Count > 0 )
            {
                foreach( COCSourceFolder subFolder in SubFolders )
                {
                    lFiles += subFolder.GetTotalFiles( true );
                }
            }

            if( Files != null )
            {
                lFiles += Files.Count;
            }

            return lFiles;
        }

        //--------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the total number of folders in this collecting executing recursively. Note that the total is usually off by one
        /// since this object is usually the "root" folder and therefore not in the subfolders.
        /// </summary>
        /// <param name="bIgnoreEmpty">if true, folders that do not have files in them are not counted.</param>
        /// <returns>the number of folders.</returns>
        public long GetTotalFolders( bool bIgnoreEmpty )
        {
            // Counts this folder as well as every descendant. For example, a root with 3 files,
            // subfolder A with 2 files and an empty subfolder B gives 2 when bIgnoreEmpty is true
            // (root and A) and 3 when it is false.
            long lFolders = 0;

            if( SubFolders != null && SubFolders.Count > 0 )
            {
                foreach( COCSourceFolder subFolder in SubFolders )
                {
                    lFolders += subFolder.GetTotalFolders( bIgnoreEmpty );
                }
            }

            // A folder counts if it holds files of its own, whatever its subfolders hold, or
            // whenever empty folders are not being ignored.
            if( Files.Count > 0 || !bIgnoreEmpty )
            {
                lFolders++;
            }

            return lFolders;
        }

        //--------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets the files from the folder if Fullpath is set.
        /// </summary>
        /// <param name="strFilter">a file filter</param>
        /// <param name="bClear">if true, the existing files are discarded</param>
        /// <returns>the items found in the folder.</returns>
        public long GetFiles( string strFilter, bool bClear )
        {
            // Filling and the meaning of the returned count belong to COCSourceFiles.Fill; the
            // other overloads only supply '*.*' as the filter or false for bClear.
            return Files.Fill( FullPath, strFilter, bClear );
        }

        //--------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets all files from the folder if Fullpath is set.
        /// </summary>
        /// <param name="bClear">if true, the existing files are discarded</param>
        /// <returns>the number of files found.</returns>
        public long GetFiles( bool bClear )
        {
            return Files.Fill( FullPath, "*.*", bClear );
        }

        //--------------------------------------------------------------------------------------------------------------------
        public long GetFiles( string strFilter )
        {
            return Files.Fill( FullPath, strFilter, false );
        }

        //--------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Gets all files from the folder, keeping the existing files.
        /// </summary>
        /// <returns>the number of files found.</returns>
        public long GetFiles()
        {
            return GetFiles( false );
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string GetPathNoDrive()
        {
            // Removes the drive prefix and returns the rest with no leading backslash and ending
            // in one. For example, with a two-character drive for 'C:\Data\Case', removing the
            // drive gives '\Data\Case', dropping the leading backslash gives 'Data\Case', and the
            // result is 'Data\Case\'.
            string strRelativePath = m_strFullPath;
            int iDriveStrLen = 0;

            // if there is no drive portion, then go ahead and return the full path as the "relative" path.
            //
            if( m_strFullPath != null && m_strFullPath.Length > 0 )
            {
                // Drive is worked out from FullPath by COCHelper.GetDrive on each access; an empty
                // drive keeps the whole path.
                if( ( iDriveStrLen = Drive.Length ) > 0 )
                {
                    if( strRelativePath.Length > iDriveStrLen )
                    {
                        strRelativePath = strRelativePath.Remove( 0, iDriveStrLen );
                    }
                    else
                    {
                        // A path no longer than its drive, such as the drive alone, leaves nothing
                        // relative, so the result is empty.
                        strRelativePath = "";
                    }
                }
            }

            if( strRelativePath.Length > 0 )
            {
                if( strRelativePath.StartsWith( "\\" ) )
                {
                    strRelativePath = strRelativePath.Remove( 0, 1 );
                }

                if( !strRelativePath.EndsWith( "\\" ) )
                {
                    strRelativePath += "\\";
                }
            }

            return strRelativePath;
        }

        //--------------------------------------------------------------------------------------------------------------------
        public bool GetRelativePath( string strParentFolder, ref string strRelativePath )
        {
            // Both the return value and strRelativePath come from COCHelper.GetRelativePath,
            // comparing strParentFolder with this folder's FullPath.
            return COCHelper.GetRelativePath( strParentFolder, FullPath, ref strRelativePath );
        }

        //--------------------------------------------------------------------------------------------------------------------
        public long FillRegistrationSources( COCSourceTypes sourceTypes )
        {
            // Gets the files that are associated with sources from this
            // folder and then gathers the work folders of the files.
            //
            COCSourceFiles tmpFiles = null;
            long lTotalFiles = 0;
            // KeepSorted is turned off while files are re-added, then restored with a single Sort
            // at the end if it was on.
            bool bSaveKeepSorted = Files.KeepSorted;

            // The wait cursor covers both the filtering and the disk scan of the subfolders; it is
            // reset before the count.
            Cursor.Current = Cursors.WaitCursor;

            Files.KeepSorted = false;

            if( Files.Count > 0 )
            {
                // Current files are copied aside and the list is cleared, then only files whose
                // name matches a source type are added back, so non-matching files leave this
                // folder.
                tmpFiles = new COCSourceFiles();
                tmpFiles.KeepSorted = false;

                foreach( COCSourceFile file in Files )
                {
                    tmpFiles.Add( file as COCSourceFile );
                }

                Files.Clear();

                foreach( COCSourceFile file in tmpFiles )
                {
                    if( sourceTypes.FindFromFilename( file.Name, false ) != null )
                    {
                        Files.Add( file );
                    }
                }

                tmpFiles.Clear();
            }

            if( bSaveKeepSorted )
            {
                Files.KeepSorted = true;
                Files.Sort();
            }

            // Then add any applicable files from any of the subfolders.
            //
            foreach( COCSourceFolder subFolder in SubFolders )
            {
                // Each existing subfolder gets files and folders from disk added to it; its
                // current files are neither filtered nor cleared, and the success flag returned is
                // ignored.
                FindRegistrationSourceFiles( subFolder, sourceTypes );
            }

            Cursor.Current = Cursors.Default;

            // The total includes files in every nested subfolder, including those just found on
            // disk.
            lTotalFiles = GetTotalFiles( true );

            return lTotalFiles;
        }

        //--------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Searches for folders and files that apply only to registration sources.
        /// </summary>
        /// <param name="searchFolder">the current search folder.</param>
        /// <param name="sourceTypes">the registration source types.</param>
        private bool FindRegistrationSourceFiles( COCSourceFolder searchFolder, COCSourceTypes sourceTypes )
        {
            COCSourceFolder subFolder;
            COCSourceFile sourceFile;
            string strSearchFolder;
            bool bSaveKeepSorted = searchFolder.Files.KeepSorted;

            // Returning false tells the recursive caller not to attach this folder.
            if( searchFolder == null || searchFolder.Files == null || searchFolder.SubFolders == null )
            {
                return false;
            }

            strSearchFolder = searchFolder.FullPath;

            if( !strSearchFolder.EndsWith( "\\" ) )
            {
                strSearchFolder += "\\";
            }

            // Get the files first
            //
            string[] filenames;

            try
            {
                // A folder whose files cannot be listed for lack of access returns false and is
                // dropped by the caller; other IO exceptions propagate.
                filenames = Directory.GetFiles( strSearchFolder );
            }
            catch( UnauthorizedAccessException )
            {
                return false;
            }

            searchFolder.Files.KeepSorted = false;

            foreach( string filename in filenames )
            {
                // We need to check each file to see if it has a
                // source definition in the registration source definitions.
                // If it does, we add it to the files.
                //
                if( sourceTypes.FindFromFilename( filename, false ) != null )
                {
                    sourceFile = new COCSourceFile( filename );
                    searchFolder.Files.Add( sourceFile );
                }
            }

            if( bSaveKeepSorted )
            {
                searchFolder.Files.KeepSorted = true;
                searchFolder.Files.Sort();
            }

            // Then the Subfolders
            //
            string[] subFolderNames;

            try
            {
                subFolderNames = Directory.GetDirectories( strSearchFolder );
            }
            catch( UnauthorizedAccessException )
            {
                // An unreadable subfolder list is treated as empty, so the folder is still kept
                // with its matching files.
                subFolderNames = new string[0];
            }

            foreach( string subFolderName in subFolderNames )
            {
                // Each subfolder is built from its path and scanned before it is added; it is kept
                // whenever its files could be listed, even if no matching file was found.
                subFolder = new COCSourceFolder( subFolderName );

                if( FindRegistrationSourceFiles( subFolder, sourceTypes ) )
                {
                    searchFolder.SubFolders.Add( subFolder );
                }
            }

            return true;
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string GetDrive()
        {
            return COCHelper.GetDrive( FullPath );
        }

        //--------------------------------------------------------------------------------------------------------------------
        // Member Functions
        public virtual void SetFlag( long lFlag, bool bState )
        {
            // lFlag may hold several bits, which are set or cleared together. For example, with
            // Flags 1, SetFlag(2, true) gives 3, and SetFlag(1, false) then gives 2.
            if( bState )
            {
                m_lFlags |= lFlag;
            }
            else
            {
                m_lFlags &= ~lFlag;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public virtual bool GetFlag( long lFlag )
        {
            // True if any bit of lFlag is set, not necessarily all of them.
            return ( ( m_lFlags & lFlag ) != 0 );
        }

        //--------------------------------------------------------------------------------------------------------------------
        // Properties

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string FullPath
        {
            get { return m_strFullPath; }
            set { m_strFullPath = value; }
        }
        public COCSourceFiles Files
        {
            get { return m_aFiles; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public COCSourceFolders SubFolders
        {
            get { return m_aSubFolders; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public long Flags
        {
            get { return m_lFlags; }
            set { m_lFlags = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string Drive
        {
            get { return GetDrive(); }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public ICxCaseRecord IL1Record
        {
            get { return m_IL1Record; }
            set { m_IL1Record = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public EOCMediaTypes MediaType
        {
            get { return m_eMediaType; }
            set { m_eMediaType = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public EOCSourceTypes SourceType
        {
            get { return m_eSourceType; }
            set { m_eSourceType = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string ExtractedId
        {
            get { return m_strExtractedId; }
            set { m_strExtractedId = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public string AppendName
        {
            get { return m_strAppendName; }
            set { m_strAppendName = value; }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public bool IsRegistered
        {
            get { return GetFlag( 1L ); }
            set { SetFlag( 1L, value ); }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public bool SelectedForRegistration
        {
            get { return GetFlag( 2L ); }
            set { SetFlag( 2L, value ); }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public bool UserDefined
        {
            get { return GetFlag( 4L ); }
            set { SetFlag( 4L, value ); }
        }

        //--------------------------------------------------------------------------------------------------------------------
        public object Owner1
        {
            get { return m_owner1; }
            set { m_owner1 = value; }
        }
        
        //--------------------------------------------------------------------------------------------------------------------
        public object Owner2
        {
            get { return m_owner2; }
            set { m_owner2 = value; }
        }
    }

    //========================================================================================================================
    public class COCSourceFolders : CollectionBase
    {
        public COCSourceFolders()
        {
        }

        /// <summary>
        /// Returns the added folder, or null if the underlying list threw, so callers test the
        /// result rather than catch.
        /// </summary>
        public COCSourceFolder Add( COCSourceFolder O )
        {
            try
            {
                List.Add( O );
                return O;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The index must be from 0 to Count inclusive; an index out of range makes Insert return
        /// null instead of throwing.
        /// </summary>
        public COCSourceFolder Insert( COCSourceFolder O, int iIndex )
        {
            try
            {
                List.Insert( iIndex, O );
                return O;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Removing a folder that is not in the list does nothing.
        /// </summary>
        public void Remove( COCSourceFolder O )
        {
            try
            {
                List.Remove( O );
            }
            catch
            {
            }
        }

        public bool Contains( COCSourceFolder O )
        {
            return List.Contains( O as COCSourceFolder );
        }

        /// <summary>
        /// The name comparison ignores case, and the first match in list order is returned; null
        /// means no folder matched.
        /// </summary>
        public COCSourceFolder Find( string strName )
        {
            foreach( COCSourceFolder source in List )
            {
                if( String.Compare( source.Name, strName, true ) == 0 )
                {
                    return source;
                }
            }

            return null;
        }

        /// <summary>
        /// Like the name lookup, returns the first folder in list order with this media type, or
        /// null.
        /// </summary>
        public COCSourceFolder Find( EOCMediaTypes eMediaType )
        {
            foreach( COCSourceFolder source in List )
            {
                if( source.MediaType == eMediaType )
                {
                    return source;
                }
            }

            return null;
        }

        public COCSourceFolder Find( EOCSourceTypes eSourceType )
        {
            foreach( COCSourceFolder source in List )
            {
                if( source.SourceType == eSourceType )
                {
                    return source;
                }
            }

            return null;
        }


        public COCSourceFolder this[ int index ]
        {
            // An index outside the list throws from List; the cast gives null only for an element
            // that is not a folder.
            get { return List[ index ] as COCSourceFolder; }
        }

        /// <summary>
        /// Goes through Find, so the lookup ignores case and gives null rather than throwing when
        /// no folder matches.
        /// </summary>
        public COCSourceFolder this[ string strName ]
        {
            get { return Find( strName ); }
        }

        public int IndexOf( COCSourceFolder O )
        {
            return List.IndexOf( O );
        }
    }
}
