/*
 * Stand-in for the preferences ActiveX control (OCPrefer, OC_PREFERLib._DOCPrefer), which Mono
 * cannot host. AxOCPrefer holds it as its control. It keeps the control's properties and lists the
 * ActiveX controls (.ocx files) of a folder with their file versions through AxVersion events;
 * the preferences editor that Execute opens is not here, so Execute reports failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using AxOC_PREFERLib;

namespace OC_PREFERLib
{
	public class OCPreferStandIn : _DOCPrefer
	{
		private AxOCPreferEventMulticaster m_events;

		public OCPreferStandIn(AxOCPrefer wrapper)
		{
			m_events = new AxOCPreferEventMulticaster(wrapper);
		}

		public short Execute()
		{
			return 1;
		}

		public void EnumAxVersions(string bszAppFolder)
		{
			if (!Directory.Exists(bszAppFolder))
				return;
			foreach (string strFile in Directory.GetFiles(bszAppFolder, "*.ocx"))
			{
				FileVersionInfo info = FileVersionInfo.GetVersionInfo(strFile);
				m_events.AxVersion(Path.GetFileNameWithoutExtension(strFile), (short)info.FileMajorPart, (short)info.FileMinorPart, (short)info.FileBuildPart, (short)info.FilePrivatePart,
					info.FileVersion ?? "", info.ProductVersion ?? "", info.FileDescription ?? "", File.GetLastWriteTime(strFile).ToShortDateString(), "", strFile);
			}
		}

		public string Filename { get; set; }
		public short GroupMask { get; set; }
		public string CaseName { get; set; }
		public string CaseFolder { get; set; }
		public string ComputerName { get; set; }
		public short VerMajor { get; set; }
		public short VerMinor { get; set; }
		public short VerUpdate { get; set; }
		public short VerBuild { get; set; }
		public string VerTextFull { get; set; }
		public string VerTextShort { get; set; }
		public string VerBuildDate { get; set; }
		public string VerName { get; set; }
		public string VerDescription { get; set; }
		public string VerLocation { get; set; }
		public string VerCLSID { get; set; }
		public int VerPacked { get; set; }
	}
}
