/*
 * Once added with Application.AddMessageFilter, maps each window message in the application's
 * private range to its enum and passes it to subscribers, who decide whether the message is
 * consumed.
 */
using System.Windows.Forms;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCMessageFilter : System.Windows.Forms.IMessageFilter
	{
		public delegate bool OCWndMessageHandler(object O, EOCAppWndMessages eOCWndMessage, ref Message rMsg);

		public event OCWndMessageHandler OCWndMessageEvent;

		public COCMessageFilter()
		{
		}

		//---------------------------------------------------------------
		//---------------------------------------------------------------
		public bool PreFilterMessage(ref Message wndMessage)
		{
			EOCAppWndMessages eWndMsg = EOCAppWndMessages.Invalid;
			bool bRes = false;
			
			try
			{
				if((eWndMsg = GetAppMessage(ref wndMessage)) != EOCAppWndMessages.Invalid)
				{
					if(OCWndMessageEvent != null)
					{
						// With several subscribers, only the last handler's return value counts.
						// True stops dispatch; an exception leaves the result false.
						bRes = OCWndMessageEvent(this, eWndMsg, ref wndMessage);
					}
				}

			}
			catch
			{}
			
			return bRes;
		}

		public EOCAppWndMessages GetAppMessage(ref Message rMsg)
		{
			EOCAppWndMessages eWndMsg = EOCAppWndMessages.Invalid;

			try
			{
				// Both bounds are exclusive, so only 1025 to 1278 map; everything else stays
				// Invalid.
				if(rMsg.Msg > 1024 && rMsg.Msg < 1279)
				{
					eWndMsg = (EOCAppWndMessages)rMsg.Msg;
				}

			}
			catch
			{}

			return eWndMsg;
		}
	}

}
