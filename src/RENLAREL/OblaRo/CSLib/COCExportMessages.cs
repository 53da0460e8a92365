using System;

namespace RENLAREL.OblaRo.CSLib
{
	/// <summary>
	/// Typed collection of COCExportMessage items over COCSortedCollection, using a COCComparer
	/// with KeepSorted off.
	/// </summary>
	public class COCExportMessages : COCSortedCollection
	{
		public COCExportMessages():base()
		{
			Comparer = new COCComparer();
			KeepSorted = false;
		}

		public COCExportMessage Add(COCExportMessage O)
		{
			try
			{
				base.Add(O);

				return O;
			}
			catch
			{
				// Add returns null rather than throwing if the base Add fails, and Remove also
				// ignores failures.
				return null;
			}
		}

		public void Remove(COCExportMessage O)
		{
			try
			{
				base.Remove(O);
			}
			catch {}
		}

		public bool Contains(COCExportMessage O)
		{
			return base.Contains(O);
		}

		public COCExportMessage this[int index]
		{
			get
			{
				return GetAt(index) as COCExportMessage;
			}
		}
	}
}
