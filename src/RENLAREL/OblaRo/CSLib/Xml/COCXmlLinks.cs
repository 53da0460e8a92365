/*
 * The links of a designation, found by their case record id (CaseDbID).
 */
using System;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	public class COCXmlLinks : COCSortedCollection
	{
		public COCXmlLinks()
		{
			KeepSorted = false;
		}

		public COCXmlLink Add(COCXmlLink O)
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

		public void Remove(COCXmlLink O)
		{
			try
			{
				base.Remove(O);
			}
			catch {}
		}

		public bool Contains(COCXmlLink O)
		{
			return base.Contains(O);
		}

		public new COCXmlLink this[int index]
		{
			get { return GetAt(index) as COCXmlLink; }
		}

		/// <summary>The link whose case record id is strCaseDbID, or null.</summary>
		public COCXmlLink Find(string strCaseDbID)
		{
			foreach (COCXmlLink xmlLink in this)
			{
				if (String.Compare(xmlLink.CaseDbID, strCaseDbID, true) == 0) return xmlLink;
			}
			return null;
		}

		/// <summary>
		/// Index of the link in effect at dPosition: the last one (in list order, from iStartAt when it
		/// is in range, else from the first) whose video position is not past dPosition; with bMustMatch
		/// only a link at exactly dPosition. -1 when there is none.
		/// </summary>
		public int Find(int iStartAt, double dPosition, bool bMustMatch)
		{
			int iResult = -1;

			if (iStartAt < 0 || iStartAt >= Count || this[iStartAt].VideoPos > dPosition)
				iStartAt = 0;

			for (int i = iStartAt; i < Count; i++)
			{
				if (this[i].VideoPos > dPosition) break;
				if (!bMustMatch || this[i].VideoPos == dPosition) iResult = i;
			}
			return iResult;
		}

		/// <summary>
		/// True when every link's video position lies within dStart..dStop; the links outside are
		/// added to linksOutside when one is given.
		/// </summary>
		public bool CheckRange(double dStart, double dStop, COCXmlLinks linksOutside)
		{
			bool bInRange = true;

			foreach (COCXmlLink xmlLink in this)
			{
				if (xmlLink.VideoPos < dStart || xmlLink.VideoPos > dStop)
				{
					bInRange = false;
					if (linksOutside != null) linksOutside.Add(xmlLink);
				}
			}
			return bInRange;
		}
	}
}
