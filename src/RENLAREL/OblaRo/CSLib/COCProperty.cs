/*
 * One entry of a record's property bag: an id the record knows it by, a display name, a value and
 * the category and editor the property grid shows it with.
 */
using System;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCProperty
	{
		protected int					m_iID			= 0;
		protected string				m_strName		= "";
		protected object				m_value			= null;
		protected EOCPropertyCategories	m_eCategory;
		protected EOCPropGridEditors	m_eEditor;

		public COCProperty(int iID, string strName)
		{
			m_iID = iID;
			m_strName = (strName != null) ? strName : "";
		}

		public COCProperty(int iID, string strName, object value) : this(iID, strName)
		{
			m_value = value;
		}

		public COCProperty(int iID, string strName, object value, EOCPropertyCategories eCategory) : this(iID, strName, value)
		{
			m_eCategory = eCategory;
		}

		public COCProperty(int iID, string strName, object value, EOCPropertyCategories eCategory, EOCPropGridEditors eEditor) : this(iID, strName, value, eCategory)
		{
			m_eEditor = eEditor;
		}

		/// <summary>The value as text, "" when there is none.</summary>
		public string AsString()
		{
			return (m_value != null) ? m_value.ToString() : "";
		}

		public int ID
		{
			get { return m_iID; }
		}

		public string Name
		{
			get { return m_strName; }
		}

		public object Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}
}
