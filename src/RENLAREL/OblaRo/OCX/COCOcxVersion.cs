/*
 * Points the base version object at the file path of the assembly containing this class.
 */
using RENLAREL.OblaRo.CSLib;
using System.Reflection;

namespace RENLAREL.OblaRo.OCX
{
    public class COCOcxVersion : CSLib.COCBaseVersion
    {
        public COCOcxVersion() : base()
        {
            SetOCLocation(Assembly.GetExecutingAssembly().Location);
        }
    }
}
