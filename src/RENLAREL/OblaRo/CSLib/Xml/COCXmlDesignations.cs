using System;
using System.Xml;
using System.Xml.XPath;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary>
	/// The COCXmlDesignations class is a collection of XML designations, maintained via a
	/// COCSortedCollection object.
	/// </summary>
	public class COCXmlDesignations : COCSortedCollection
	{
		public COCXmlDesignations()
		{
			KeepSorted = false;
		}

		/// <summary>
		/// Adds the specified COCXmlDesignation to the collection. Returns the designation
		/// if it was added, null otherwise.
		/// </summary>
		public COCXmlDesignation Add(COCXmlDesignation O)
		{
			try
			{
				base.Add(O); return O;
			}
			catch {}
			return null;
		}

		/// <summary>
		/// Removes the specified COCXmlDesignation from the collection.
		/// </summary>
		public void Remove(COCXmlDesignation O)
		{
			try
			{
				base.Remove(O);
			}
			catch {}
		}

		/// <summary>
		/// Clears the collection, freeing any XML nodes maintained by the designations.
		/// </summary>
		public override void Clear()
		{
			foreach (COCXmlDesignation c in this)
				c.Clear();

			base.Clear();
		}

		/// <summary>
		/// Returns true if the specified COCXmlDesignation is in the Collection, false
		/// otherwise.
		/// </summary>
		public bool Contains(COCXmlDesignation O)
		{
			return base.Contains(O);
		}

		/// <summary>
		/// Returns the COCXmlDesignation at the specified index, null if none exists.
		/// </summary>
		public COCXmlDesignation this[int index]
		{
			get { return GetAt(index) as COCXmlDesignation; }
		}

		/// <summary>
		/// Returns the index of the specified COCXmlDesignation in the collection, -1 if
		/// it does not exist.
		/// </summary>
		public int IndexOf(COCXmlDesignation O)
		{
			return base.IndexOf(O);
		}

		/// <summary>
		/// Returns the COCXmlDesignation with the specified video ID, null if none exists.
		/// </summary>
		public COCXmlDesignation SearchForVideoID(string strVideoID)
		{
			foreach (COCXmlDesignation c in this)
				if (String.Compare(strVideoID, c.VideoID, true) == 0)
					return c;

			return null;
		}

		/// <summary>
		/// Returns the COCXmlDesignation into which the specified frame number falls,
		/// null if none exists.
		/// </summary>
		public COCXmlDesignation SearchForPGLN(long lPGLN)
		{
			foreach (COCXmlDesignation c in this)
				if (lPGLN >= c.FirstPGLN && lPGLN <= c.LastPGLN)
					return c;

			return null;
		}

		/// <summary>
		/// Returns the total duration of all the designations owned
		/// by the collection.
		/// </summary>
		public double GetDuration()
		{
			double dblDuration = 0.0;

			foreach (COCXmlDesignation O in this)
				dblDuration += O.GetDuration();

			return dblDuration;
		}
	}

}
