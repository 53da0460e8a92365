/*
 * The Admin part's images. Registration_Screen_Logo is the banner at the top of the activation
 * window (471 x 64); the image isn't in the repository, so a blank placeholder of that size stands
 * in for it.
 */
using System.Drawing;

namespace RENLAREL.OblaRo.Admin.Properties
{
    internal static class Resources
    {
        private static Bitmap s_registrationScreenLogo = null;

        internal static Bitmap Registration_Screen_Logo
        {
            get
            {
                if (s_registrationScreenLogo == null)
                    s_registrationScreenLogo = new Bitmap(471, 64);
                return s_registrationScreenLogo;
            }
        }
    }
}
