/*
 * Keeps the user's saved workspaces, each a file name with an optional label and tooltip, in an
 * ordered collection that is written to and read back from one group of the XML settings store.
 * The label and tooltip getters fill in missing text, the label from the file name and the tooltip
 * from the label. Load clears the collection and reads numbered entries until one has no file
 * name; Save writes them in list order under the same numbering, so IDs after a reload follow list
 * position.
 */
using System;
using System.Collections;
using System.IO;
using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCWorkspace
	{
		/// <summary>
		/// Stays -1 for workspaces made with the parameterless constructor; Load sets it to the
		/// entry number.
		/// </summary>
		private int		 m_iId			= -1;
		private string   m_strFilename	= "";
		private string   m_strLabel		= "";
		private string   m_strToolTip	= "";

		// Dynamic ButtonKey property... unique identifier, used at least for WorkspaceRadioButtons
		//
		private string   m_strButtonKey = "";


		public COCWorkspace()
		{}

		public COCWorkspace( int iId, string strFilename, string strLabel, string strToolTip )
		{
			Initialize( iId, strFilename, strLabel, strToolTip );
		}

		public COCWorkspace( int iId, string strFilename, string strLabel )
		{
			Initialize( iId, strFilename, strLabel );
		}

		public COCWorkspace( int iId, string strFilename )
		{
			Initialize( iId, strFilename );
		}

		public COCWorkspace( int iId )
		{
			Initialize( iId );
		}

		public void Initialize( int iId, string strFilename, string strLabel, string strToolTip )
		{
			m_iId		 = iId;
			m_strFilename  = strFilename;
			m_strLabel	 = strLabel;
			m_strToolTip	 = strToolTip;
			// Every Initialize overload ends here and resets the button key, so re-initializing an
			// object drops any key assigned to it.
			m_strButtonKey = "";
		}

		public void Initialize( int iId, string strFilename, string strLabel )
		{
			Initialize( iId, strFilename, strLabel, "" );
		}

		public void Initialize( int iId, string strFilename )
		{
			Initialize( iId, strFilename, "", "" );
		}

		public void Initialize( int iId )
		{
			Initialize( iId, "", "", "" );
		}

		///////////////////////////////////////////////////////////////////////////////
		// PROPERTY: Id...
		//
		//
		public int Id
		{
			get
			{
				return m_iId;
			}

			set
			{
				m_iId = value;
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		// PROPERTY: Filename...
		//
		//
		public string Filename
		{
			get
			{
				return m_strFilename;
			}

			set
			{
				m_strFilename = value;
			}
		}


		///////////////////////////////////////////////////////////////////////////////
		// PROPERTY: Label...
		//
		//
		public string Label
		{
			get
			{
				// An empty label yields the file name without folder or extension, so a file name
				// Edit.dws gives Edit; with no file name the result is empty.
				if ( m_strLabel.Length <= 0 )
				{
					return Path.GetFileNameWithoutExtension( m_strFilename );
				}

				return m_strLabel;
			}

			set
			{
				m_strLabel = value;
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		// PROPERTY: ToolTip...
		//
		//
		public string ToolTip
		{
			get
			{
				// An empty tooltip falls back to Label, and through it possibly to the file name
				// stem.
				if ( m_strToolTip.Length <= 0 )
				{
					return Label;
				}

				return m_strToolTip;
			}

			set
			{
				m_strToolTip = value;
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		// PROPERTY: ButtonKey...
		//
		//
		public string ButtonKey
		{
			get
			{
				return m_strButtonKey;
			}

			set
			{
				m_strButtonKey = value;
			}
		}
	}

	public class COCWorkspaces : CollectionBase
	{
		private const string OCXML_GROUP_NAME			    = "OblaRoWorkspaces";
		private const string OCXML_ATTRIBUTE_FILENAME		= "filename";
		private const string OCXML_ATTRIBUTE_LABEL		    = "label";
		private const string OCXML_ATTRIBUTE_TOOLTIP		= "tooltip";


		public COCWorkspaces()
		{
		}

		public COCWorkspace Add( COCWorkspace O )
		{
			try
			{
				// CollectionBase stores the object here; any exception is caught and reported as a
				// null return instead of being thrown.
				List.Add( O );

				return O;
			}
			catch ( Exception )
			{
				return null;
			}
		}
		
		public void Remove( COCWorkspace O )
		{
			try
			{
				List.Remove( O );
			}
			catch ( Exception )
			{}
		}

		public bool Contains( COCWorkspace O )
		{
			return List.Contains( O );
		}

		public int IndexOf( COCWorkspace O )
		{
			return List.IndexOf( O );
		}

		public COCWorkspace this[int index]
		{
			get
			{
				return List[index] as COCWorkspace;
			}
		}

		public COCWorkspace Find( int iId )
		{
			// Linear search that returns the first match, so duplicate IDs resolve to the earliest
			// workspace in the list.
			foreach ( COCWorkspace workspaceLoop in List )
			{
				if ( workspaceLoop.Id == iId )
				{
					return workspaceLoop;
				}
			}

			return null;
		}

		public COCWorkspace FindKey( string buttonKey )
		{
			foreach ( COCWorkspace workspaceLoop in List )
			{
				// New workspaces have an empty key, so searching for an empty string returns the
				// first workspace that was never given one.
				if ( workspaceLoop.ButtonKey == buttonKey )
				{
					return workspaceLoop;
				}
			}

			return null;
		}

		public COCWorkspace FindFile( string filename )
		{
			foreach ( COCWorkspace workspaceLoop in List )
			{
				// The comparison ignores case, so Edit.dws and EDIT.DWS count as the same file.
				if ( String.Compare( workspaceLoop.Filename, filename, true ) == 0 )
				{
					return workspaceLoop;
				}
			}

			return null;
		}

		///////////////////////////////////////////////////////////////////////////////
		// SETTINGS: Save()
		//
		// NOTES: Saves Workspaces to Xml Settings class...
		//
		public void Save( COCXmlSettings xmlSettings )
		{
			int i;
			string strKey = "";

			if ( xmlSettings.SetGroup( OCXML_GROUP_NAME ) )
			{
				for ( i = 0; i < Count; ++i )
				{
					// Prepare Key...
					//
					strKey = String.Format( "WS{0}", i + 1 );

					// Keys are numbered from 1 by list position, matching the WS1, WS2 numbering
					// that Load reads.
					Save( xmlSettings, strKey, this[i] );
				}

				// An entry with no file name after the last one ends the list for Load, so
				// entries left from an earlier, longer list are not read back.
				Save( xmlSettings, String.Format( "WS{0}", Count + 1 ), new COCWorkspace() );
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		// SETTINGS: Load()
		//
		// NOTES: Load all stored Workspaces from Xml Settings class...
		//
		public void Load( COCXmlSettings xmlSettings )
		{
			int i;
			string strKey = "";
			COCWorkspace workspace = null;

			if ( xmlSettings.SetGroup( OCXML_GROUP_NAME ) )
			{
				// Clearing happens only once the group is found; when SetGroup fails the current
				// list stays as it is.
				Clear();

				// Reads WS1 to WS499 and stops at the first entry without a file name; with WS1
				// and WS2 present and WS3 missing, two workspaces with IDs 1 and 2 are loaded and
				// later entries are ignored.
				for ( i = 1; i < 500; ++i )
				{
					// Prepare Key...
					//
					strKey = String.Format( "WS{0}", i );

					workspace = new COCWorkspace( i );
					if ( !Load( xmlSettings, strKey, workspace ) )
					{
						break;
					}

					Add( workspace );
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		// SETTINGS: Save()
		//
		// INPUT:  strKey	- Key of group being read.
		//		   O		- Workspace being saved
		//
		// RETURN: none...
		//
		// NOTES: Saves Workspace to Xml Settings class...
		//
		public void Save( COCXmlSettings xmlSettings, string strKey, COCWorkspace O )
		{
			try
			{
				xmlSettings.Write( strKey, OCXML_ATTRIBUTE_FILENAME, O.Filename );
				// The getters are written, not the raw fields, so a workspace with no label stores
				// its file name stem as the label and that same text as the tooltip; after a
				// reload these are explicit values.
				xmlSettings.Write( strKey, OCXML_ATTRIBUTE_LABEL, O.Label );
				xmlSettings.Write( strKey, OCXML_ATTRIBUTE_TOOLTIP, O.ToolTip );
			}
			catch ( Exception )
			{}
		}

		///////////////////////////////////////////////////////////////////////////////
		// SETTINGS: Load()
		//
		// INPUT:  strKey	- Key of group being read.
		//		   O		- Target Workspace being updated
		//
		// RETURN: true if O filename was found...
		//
		// NOTES: Loads Workspace from Xml Settings class...
		//
		public bool Load( COCXmlSettings xmlSettings, string strKey, COCWorkspace O )
		{
			bool bFound = false;

			try
			{
				// The file name is assigned even when it is empty, so a false return can still
				// leave O with an empty file name; any exception from the store also yields false.
				O.Filename = xmlSettings.Read( strKey, OCXML_ATTRIBUTE_FILENAME, "" );
				if ( O.Filename.Length > 0 )
				{
					O.Label = xmlSettings.Read( strKey, OCXML_ATTRIBUTE_LABEL, "" );
					O.ToolTip = xmlSettings.Read( strKey, OCXML_ATTRIBUTE_TOOLTIP, "" );

					bFound = true;
				}
			}
			catch ( Exception )
			{}
			
			return bFound;
		}
	}
}
