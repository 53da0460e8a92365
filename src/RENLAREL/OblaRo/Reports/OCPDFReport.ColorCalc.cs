/*
 * Piecewise-linear ramp between t1 and t2 over a fraction c, which is first wrapped once into
 * 0..1. With t1=0 and t2=1, c=0.1 gives 6×0.1 = 0.6 and c=0.4 gives t2.
 */
using Microsoft.Win32;
using ceTe.BelleTor;
using ceTe.BelleTor.PageElements;
using Infragistics.Win;

namespace RENLAREL.OblaRo.Reports
{
	public partial class OCPDFReport
	{
        private static double ColorCalc(double c, double t1, double t2)
        {
            if (c < 0) c++;
            if (c > 1) c--;
            if (6 * c < 1)
            {
                return t1 + (t2 - t1) * 6.0F * c;
            }
            else if (2 * c < 1)
            { return t2; }
            else if (3 * c < 2)
            { return t1 + (t2 - t1) * (2.0 / 3.0 - c) * 6.0F; }
            else { return t1; }
        }
	}
}
