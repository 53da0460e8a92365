/*
 * Import options for TextMap designation files. The importer treats a TextMap file like an ASCII
 * designation file and reads back the same settings (update existing records, back them up first),
 * so the form is the ASCII import form under its own title.
 */
namespace RENLAREL.OblaRo.Boxes
{
	public class CFImportTextMap : CFImportAscii
	{
		public CFImportTextMap ()
		{
			this.Name = "CFImportTextMap";
			this.Text = " Import TextMap Options";
		}//CFImportTextMap
	}//CFImportTextMap
}//RENLAREL.OblaRo.Boxes
