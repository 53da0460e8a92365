/*
 * Stand-in for the application link ActiveX control (OCLink, OC_LINKLib._DOCLink), which Mono
 * cannot host. AxOCLink holds it as its control. It keeps the link's state (linked application
 * path, command, parameters, initialised) and passes shared requests and responses between the
 * initialised links of this process that name the same linked application path: sharing hands the
 * command and parameters to the other links and raises their LinkedRequest or LinkedResponse
 * event, and GetRequest or GetResponse there takes them over. Events reach the wrapper through its
 * AxOCLinkEventMulticaster.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AxOC_LINKLib;

namespace OC_LINKLib
{
	public class OCLinkStandIn : _DOCLink
	{
		private const short ERROR_FAILED = 1;

		private class CMessage
		{
			public int Command;
			public string Params;
		}

		private static List<OCLinkStandIn> s_links = new List<OCLinkStandIn>();

		private AxOCLinkEventMulticaster m_events;
		private bool m_bInitialized;
		private CMessage m_request;
		private CMessage m_response;

		public OCLinkStandIn(AxOCLink wrapper)
		{
			m_events = new AxOCLinkEventMulticaster(wrapper);
			Params = "";
			LinkedAppPath = "";
		}

		private string LinkKey
		{
			get { return Path.GetFullPath(LinkedAppPath.Length > 0 ? LinkedAppPath : ".").TrimEnd('/', '\\'); }
		}

		private List<OCLinkStandIn> Partners
		{
			get
			{
				lock (s_links)
					return s_links.FindAll(l => l != this && l.LinkKey == LinkKey);
			}
		}

		public short Initialize()
		{
			lock (s_links)
			{
				if (!s_links.Contains(this))
					s_links.Add(this);
			}
			m_bInitialized = true;
			return 0;
		}

		public short Terminate()
		{
			lock (s_links)
				s_links.Remove(this);
			m_bInitialized = false;
			return 0;
		}

		public sbyte GetInitialized() { return (sbyte)(m_bInitialized ? 1 : 0); }

		public sbyte GetLinkedActive() { return (sbyte)(m_bInitialized && Partners.Count > 0 ? 1 : 0); }

		public short ShareRequest(int lWaitResponse)
		{
			if (!m_bInitialized)
				return ERROR_FAILED;
			foreach (OCLinkStandIn partner in Partners)
			{
				partner.m_request = new CMessage { Command = Command, Params = Params };
				partner.m_events.LinkedRequest();
			}
			return 0;
		}

		public short ShareResponse()
		{
			if (!m_bInitialized)
				return ERROR_FAILED;
			foreach (OCLinkStandIn partner in Partners)
			{
				partner.m_response = new CMessage { Command = Command, Params = Params };
				partner.m_events.LinkedResponse();
			}
			return 0;
		}

		public short GetRequest()
		{
			return Take(ref m_request);
		}

		public short GetResponse()
		{
			return Take(ref m_response);
		}

		// Takes a shared message over into Command and Params; fails when none is waiting.
		private short Take(ref CMessage message)
		{
			if (message == null)
				return ERROR_FAILED;
			Command = message.Command;
			Params = message.Params;
			message = null;
			return 0;
		}

		public short Owner { get; set; }
		public int Command { get; set; }
		public string Params { get; set; }
		public string LinkedAppPath { get; set; }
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

		#region Not used by the program
		public short Execute() { throw new NotSupportedException(); }
		public void AboutBox() { throw new NotSupportedException(); }
		#endregion
	}
}
