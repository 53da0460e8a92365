/*
 * The treatments carried in a presentation file, found by their case id.
 */
using System;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	public class COCXmlTreatments : COCSortedCollection
	{
		public COCXmlTreatments()
		{
			KeepSorted = false;
		}

		public COCXmlTreatment Add(COCXmlTreatment O)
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

		public void Remove(COCXmlTreatment O)
		{
			try
			{
				base.Remove(O);
			}
			catch {}
		}

		public int IndexOf(COCXmlTreatment O)
		{
			return base.IndexOf(O);
		}

		public new COCXmlTreatment this[int index]
		{
			get { return GetAt(index) as COCXmlTreatment; }
		}

		/// <summary>The treatment whose case id is strCaseID, or null.</summary>
		public COCXmlTreatment Find(string strCaseID)
		{
			foreach (COCXmlTreatment xmlTreatment in this)
			{
				if (String.Compare(xmlTreatment.CaseID, strCaseID, true) == 0) return xmlTreatment;
			}
			return null;
		}
	}
}
