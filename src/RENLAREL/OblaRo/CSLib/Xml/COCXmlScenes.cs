/*
 * The scenes of a presentation, in play order.
 */
using System;

namespace RENLAREL.OblaRo.CSLib.Xml
{
	/// <summary>
	/// Keeps scenes in insertion order with KeepSorted off. Add returns null and Remove does
	/// nothing when the base collection throws.
	/// </summary>
	public class COCXmlScenes : COCSortedCollection
	{
		public COCXmlScenes()
		{
			KeepSorted = false;
		}

		public COCXmlScene Add(COCXmlScene O)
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

		public void Remove(COCXmlScene O)
		{
			try
			{
				base.Remove(O);
			}
			catch {}
		}

		public int IndexOf(COCXmlScene O)
		{
			return base.IndexOf(O);
		}

		public new COCXmlScene this[int index]
		{
			get { return GetAt(index) as COCXmlScene; }
		}
	}
}
