/*
 * Holds notebook objects in a sorted collection whose comparer can order them by name or by order,
 * with deep copy, cascading clear and case-insensitive lookup. New collections compare on
 * SORT_ON_ORDER and do not keep themselves sorted on insert.
 */
using System;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	#region COCNotebookObjects
	public class COCNotebookObjects :RENLAREL.OblaRo.CSLib.COCSortedCollection
	{
		public const int SORT_ON_NAME		= 0;
		public const int SORT_ON_ORDER		= 1;

		public COCNotebookObjects()
		{
			Comparer = new COCComparer();
			((COCComparer)Comparer).SortOn = SORT_ON_ORDER;

			KeepSorted = false;

			m_sysEventTrigger.Name = "Notebook Object Collection";
		}

		public override void Clear()
		{
			Clear(true);
		}

		/// <summary>
		/// Passing true calls Clear on every child before emptying the list. Any exception in
		/// either step is swallowed, which can leave the collection only partly cleared.
		/// </summary>
		public void Clear(bool bChildren)
		{
			try
			{
				if(bChildren == true)
				{
					foreach(COCNotebookObject O in this)
					{
						O.Clear();
					}
				}
				
				base.Clear();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Takes the source's sort key and KeepSorted, then appends copies made by the
		/// COCNotebookObject copy constructor; nothing is cleared first, so existing items stay.
		/// </summary>
		public void Copy(COCNotebookObjects sourceObject)
		{
			if(sourceObject.Comparer != null)
			{
				Comparer = new COCComparer();
				((COCComparer)Comparer).SortOn = ((COCComparer)sourceObject.Comparer).SortOn;
			}
			else
			{
				Comparer = null;
			}

			KeepSorted = sourceObject.KeepSorted;

			foreach(COCNotebookObject O in sourceObject)
			{
				Add(new COCNotebookObject(O));
			}
		}

		new public COCNotebookObject Add(COCNotebookObject notebookObject)
		{
			try
			{
				base.Add(notebookObject);
				return notebookObject;
			}
			catch
			{
				return null;
			}		
		}

		public void Remove(COCNotebookObject O)
		{
			try
			{
				base.Remove(O);
			}
			catch
			{
			}
		}

		public bool Contains(COCNotebookObject O)
		{
			return base.Contains(O);
		}

		public COCNotebookObject this[int index] 
		{ 
			get { return GetAt(index) as COCNotebookObject; } 
		}

		/// <summary>
		/// Returns the first object whose Name matches ignoring case, or null; SearchForMediaID
		/// works the same way on MediaID.
		/// </summary>
		public COCNotebookObject SearchForName(string strName)
		{
			foreach(COCNotebookObject notebookObject in this)
			{
				if(String.Compare(strName, notebookObject.Name, true) == 0)
				{
					return notebookObject;
				}
			}

			return null;
		}

		public COCNotebookObject SearchForMediaID(string strMediaID)
		{
			foreach(COCNotebookObject notebookObject in this)
			{
				if(String.Compare(strMediaID, notebookObject.MediaID, true) == 0)
				{
					return notebookObject;
				}
			}

			return null;
		}

		/// <summary>
		/// Without a comparer, the getter reports SORT_ON_NAME and the setter does nothing.
		/// </summary>
		public int SortOn
		{
			get
			{
				if(Comparer != null)
					return (int)((COCComparer)Comparer).SortOn;
				else
					return SORT_ON_NAME;
			}

			set
			{
				if(Comparer != null)
					((COCComparer)Comparer).SortOn = value;
			}
		}

	}
	#endregion

}
