/*
 * Lets the user set the options for exporting TextMap designation files. The exporter reads back
 * the same settings as for an ASCII export (designation format, single output file, automatic file
 * names, overwrite confirmation, sub-notebooks and output folder), so the form is the ASCII export
 * form under its own title.
 */
namespace RENLAREL.OblaRo.Boxes
{
	public class CFExportTextMap : RENLAREL.OblaRo.Boxes.CFExportAscii
	{
		public CFExportTextMap()
		{
			this.Name = "CFExportTextMap";
			this.Text = "Export TextMap";
		}
	}
}
