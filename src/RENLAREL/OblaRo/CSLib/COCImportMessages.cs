/*
 * Keeps import messages in a collection built on the sorted base collection but left unsorted on
 * insert, with typed add, remove, contains and index access.
 */
using System;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{

	#region COCImportMessages
	public class COCImportMessages :RENLAREL.OblaRo.CSLib.COCSortedCollection
	{
		public COCImportMessages()
		{
			Comparer = new COCComparer();

			KeepSorted = false;
		}

		/// <summary>
		/// Returns the added message, or null if the base add throws.
		/// </summary>
		new public COCImportMessage Add(COCImportMessage O)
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

		public void Remove(COCImportMessage O)
		{
			try
			{
				base.Remove(O);
			}
			catch
			{
			}
		}

		public bool Contains(COCImportMessage O)
		{
			return base.Contains(O);
		}

		public COCImportMessage this[int index] 
		{ 
			get { return GetAt(index) as COCImportMessage; } 
		}

	}
	#endregion
}
