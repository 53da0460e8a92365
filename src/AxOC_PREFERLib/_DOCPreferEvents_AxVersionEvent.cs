/*
 * Carries one version record for the AxVersion event as public fields, each copied unchanged from
 * the constructor argument of the same name.
 */
namespace AxOC_PREFERLib
{
    public class _DOCPreferEvents_AxVersionEvent
    {
        public string bszName;
        public short verMajor;
        public short verMinor;
        public short verQEF;
        public short verBuild;
        public string bszShortVer;
        public string bszLongVer;
        public string bszDescription;
        public string bszBuildDate;
        public string bszClsId;
        public string bszPath;
        /// <summary>
        /// Takes eleven arguments: a name, four shorts, then six strings. None is checked, so null
        /// strings are stored as null.
        /// </summary>
        public _DOCPreferEvents_AxVersionEvent(string bszName, short verMajor, short verMinor, short verQEF, short verBuild, string bszShortVer, string bszLongVer, string bszDescription, string bszBuildDate, string bszClsId, string bszPath)
        {
            this.bszName = bszName;
            this.verMajor = verMajor;
            this.verMinor = verMinor;
            this.verQEF = verQEF;
            this.verBuild = verBuild;
            this.bszShortVer = bszShortVer;
            this.bszLongVer = bszLongVer;
            this.bszDescription = bszDescription;
            this.bszBuildDate = bszBuildDate;
            this.bszClsId = bszClsId;
            this.bszPath = bszPath;
        }
    }
}
