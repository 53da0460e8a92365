using System;

namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// Typed wrapper over COCSortedCollection that accepts and returns COCExportDesignationFormat
    /// items.
    /// </summary>
    public class COCExportDesignationFormats : COCSortedCollection
    {
        public COCExportDesignationFormats()
        {
            // Uses a COCComparer with KeepSorted turned off. The item type's Compare returns -1 in
            // every case.
            Comparer = new COCComparer();
            KeepSorted = false;
        }

        public COCExportDesignationFormat Add(COCExportDesignationFormat O)
        {
            try
            {
                base.Add(O);

                return O;
            }
            catch
            {
                // Returns null instead of throwing when the base Add fails.
                return null;
            }
        }

        public void Remove(COCExportDesignationFormat O)
        {
            try
            {
                base.Remove(O);
            }
            catch { }
        }

        public bool Contains(COCExportDesignationFormat O)
        {
            return base.Contains(O);
        }

        public COCExportDesignationFormat this[int index]
        {
            get
            {
                // Yields null if the element at index is not a COCExportDesignationFormat.
                return GetAt(index) as COCExportDesignationFormat;
            }
        }
    }
}
