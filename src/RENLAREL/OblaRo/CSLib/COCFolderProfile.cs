/*
 * A named set of case folder locations, kept in the case settings file under the group
 * "folderProfile/<id>": the name and one path per case folder (EOCCaseFolders). A folder with no
 * path answers "", so the case falls back to its default folder.
 */
using System;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCFolderProfile : IOCComparable
	{
		private const string OCXML_GROUP_PREFIX = "folderProfile/";
		private const string OCXML_KEY_NAME = "Name";

		private int m_iId = 0;
		private string m_strName = "";
		private string[] m_aFolders = new string[Enum.GetValues(typeof(EOCCaseFolders)).Length];

		public COCFolderProfile(int iId)
		{
			m_iId = iId;
			for (int i = 0; i < m_aFolders.Length; i++) m_aFolders[i] = "";
		}

		public COCFolderProfile(int iId, string strName) : this(iId)
		{
			Name = strName;
		}

		int IOCComparable.Compare(IOCComparable O, long lSortOn)
		{
			COCFolderProfile profile = O as COCFolderProfile;
			return (profile == null) ? -1 : m_iId.CompareTo(profile.m_iId);
		}

		public string GetCaseFolder(EOCCaseFolders eFolder)
		{
			int i = (int)eFolder;
			return (i >= 0 && i < m_aFolders.Length) ? m_aFolders[i] : "";
		}

		/// <summary>Reads the profile with this id; false when the file holds none.</summary>
		public bool Load(COCXmlSettings xmlSettings)
		{
			string strCurrentGroup = xmlSettings.Group;
			bool bLoaded = false;

			if (xmlSettings.SetGroup(GetXmlSectionName(), false))
			{
				m_strName = xmlSettings.Read(OCXML_KEY_NAME, m_strName);
				foreach (EOCCaseFolders eFolder in Enum.GetValues(typeof(EOCCaseFolders)))
					m_aFolders[(int)eFolder] = xmlSettings.Read(eFolder.ToString(), "");
				bLoaded = true;
			}
			if (strCurrentGroup.Length > 0)
				xmlSettings.SetGroup(strCurrentGroup);
			return bLoaded;
		}

		public void Save(COCXmlSettings xmlSettings)
		{
			string strCurrentGroup = xmlSettings.Group;

			if (xmlSettings.SetGroup(GetXmlSectionName(), true, true))
			{
				xmlSettings.Write(OCXML_KEY_NAME, m_strName);
				foreach (EOCCaseFolders eFolder in Enum.GetValues(typeof(EOCCaseFolders)))
					xmlSettings.Write(eFolder.ToString(), m_aFolders[(int)eFolder]);
			}
			if (strCurrentGroup.Length > 0)
				xmlSettings.SetGroup(strCurrentGroup);
		}

		private string GetXmlSectionName()
		{
			return OCXML_GROUP_PREFIX + m_iId.ToString();
		}

		public int Id
		{
			get { return m_iId; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = (value != null) ? value : ""; }
		}
	}
}
