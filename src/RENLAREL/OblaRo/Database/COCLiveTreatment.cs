// COCLiveTreatment.cs

namespace RENLAREL.OblaRo.Database
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using RENLAREL.OblaRo.CSLib;
	
	/// <summary> 
	/// Manages related values associated with the OblaRo LIVE objects within a live script.
	/// </summary>
	
	public class COCLiveTreatment
	{
		#region Error constants

		private const int EF_SET_PROPS_EX					= 0;
		private const int EF_SPLIT_FILESPEC_EX				= 1;
		private const int EF_BAD_OCLIVE_FILESPEC				= 2;
		private const int EF_OCLIVE_FILE_NOT_FOUND			= 3;
		private const int EF_OCLIVE_BR_FILE_NOT_FOUND			= 4;
		
		#endregion

		#region private data
		private bool m_bIsSplitScreen;
		private bool m_bIsHorizontal;
		#endregion

		#region protected data
		protected COCSysEventTrigger m_sysEventTrigger		= new COCSysEventTrigger();
		protected COCMessageFormatter m_errFormatter			= new COCMessageFormatter();
		#endregion

		#region private params as properties
		private string m_strOCLiveFolder					= "";
		private string m_strOCLiveFileSpec				= "";
		private string m_strOwnerId						= "";
		private string m_strBRFileSpec					= "";
		private string m_strBROwnerId						= "";
		#endregion


		/// <summary> 
		/// default constructor
		/// </summary>

		public COCLiveTreatment()
		{
			m_sysEventTrigger.Name = "ocliveTreatment";		
			
			FillFormatter();
		}


		/// <summary> 
		/// Clears the state of the COCLiveTreatment object.
		/// </summary>
		
		public void Clear()
		{
			m_strOCLiveFolder			= "";
			m_strOCLiveFileSpec		= "";
			m_strOwnerId				= "";
			m_strBRFileSpec			= "";
			m_strBROwnerId				= "";
			m_bIsSplitScreen		= false;
			m_bIsHorizontal		= false;
		}
		
		/// <summary> 
		/// Initializes the OblaRo Live treatment object.
		/// </summary>
		/// <param name="strOCLiveFileSpec"> A string formatted as follows: "master_isHorizontal-slave.oclive", denoting the two objects used for split-screen playback  </param>
		/// <returns> true on success, false on failure </returns>

		public bool SetProps(string strOCLiveFileSpec)
		{
			string			strMsg 				= "";
			bool				bSuccess				= false;
			
			try
			{
				Clear();
				
				while(!bSuccess)
				{
					m_strOCLiveFileSpec = strOCLiveFileSpec;
					
					if(!SplitFileSpec(strOCLiveFileSpec))
					{
						strMsg = m_errFormatter.Message(EF_BAD_OCLIVE_FILESPEC, System.IO.Path.GetFileName(m_strOCLiveFileSpec));
						break;
					}
					
					if(!System.IO.File.Exists(m_strOCLiveFileSpec))
					{
						strMsg = m_errFormatter.Message(EF_OCLIVE_FILE_NOT_FOUND, m_strOCLiveFileSpec);
						break;
					}
					
					if(IsSplitScreen && BRFileSpec.Length > 0 && !System.IO.File.Exists(BRFileSpec))
					{
						strMsg = m_errFormatter.Message(EF_OCLIVE_BR_FILE_NOT_FOUND, BRFileSpec);
						break;
					}
					
					
					bSuccess = true;
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "SetProps", m_errFormatter.Message(EF_SET_PROPS_EX), e);
			}
			
			if(!bSuccess && strMsg.Length > 0)
			{
				m_sysEventTrigger.FireError(this, "SetProps", strMsg);
			}
		
			return bSuccess;
		}

				
		/// <summary> 
		/// initializes class's message-formatter object 
		/// </summary>
		
		private void FillFormatter()
		{
			if(m_errFormatter != null && m_errFormatter.FormatStrings != null)
			{
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to set the property values for the OblaRo Live treatment.");
				m_errFormatter.FormatStrings.Add("Exception raised while attempting to parse the OblaRo Live treatment filename.");
				m_errFormatter.FormatStrings.Add("Invalid OblaRo Live import filename: %1");
				m_errFormatter.FormatStrings.Add("Unable to find the OblaRo Live treatment: \n\n%1");
				m_errFormatter.FormatStrings.Add("Unable to find the OblaRo Live bottom-right treatment: \n\n%1");
			}
		}

		private bool SplitFileSpec(string strFileSpec)
		{
			char[] splitFilter 			= {'_'};
			string	strRawLiveFileName 	= "";
			string	strRawBRFileName	= "";
			int		nTempIndex			= -1;
			int		nIsHorizontal       = 0;
			
			if(strFileSpec.Length == 0)
				return false;
				
			try
			{
				//strip file name off file spec
			    m_strOCLiveFolder = Path.GetDirectoryName(strFileSpec);
				if(m_strOCLiveFolder.Length > 0 && !m_strOCLiveFolder.EndsWith(@"\"))
					m_strOCLiveFolder += @"\";
					
				//parse filename from spec:
				strRawLiveFileName = Path.GetFileNameWithoutExtension(strFileSpec);
				
				//determine if this clip is a split-screen clip
				if((nTempIndex = strRawLiveFileName.IndexOf('-')) >= 0)
				{
					strRawBRFileName = strRawLiveFileName.Substring(nTempIndex + 1);
					strRawLiveFileName = strRawLiveFileName.Substring(0, nTempIndex);
					m_strBRFileSpec = string.Format("{0}{1}.brlive", m_strOCLiveFolder, strRawBRFileName);
					m_bIsSplitScreen = true;
				}
				else
				{
					m_bIsSplitScreen = false;
				}
				
				
				//create a string array using "_" as a delimitter to basically break
				//the spec into an array of strings, one for each token.
				//so now we have an array that holds the owner id at index 0 and the
				//horizontal flag at index 1. 
				string[] splitArray = strRawLiveFileName.Split(splitFilter);
				
	
				if(splitArray != null && splitArray.Length > 0)
				{
					//the first item, will be the name of the who owns this clip
					m_strOwnerId = (string)splitArray.GetValue(0);
					
					//if this is a split screen clip, we need to process the 2 split strings
					if(m_bIsSplitScreen)
					{
						//grab value at index 1
						if(splitArray.Length > 1)
						{
							//this value will hold the information as to whether or not
							//this split-screen clip is horizontal, and if not it will be vert.
							nIsHorizontal = Convert.ToInt32((string)splitArray.GetValue(1));
						}
						
						//convert the 'isHorizontal' to a boolean
						if(nIsHorizontal == 1)
						{
							m_bIsHorizontal = true;
						}
	
						//fill array with the parsed contents of the right bottom screen file
						//and retrieve bottom right clip details
						string[] bottomRightSplitArray = strRawBRFileName.Split(splitFilter);
				
						if(bottomRightSplitArray != null && bottomRightSplitArray.Length > 0)
						{
							m_strBROwnerId = (string)bottomRightSplitArray.GetValue(0);
						}
						else
						{
							m_bIsSplitScreen = false;
						}
					}					
				}
			}
			catch(Exception e)
			{
				m_sysEventTrigger.FireError(this, "SplitFileSpec", m_errFormatter.Message(EF_SPLIT_FILESPEC_EX), e);
				return false;
			}
			
			return true;
		}
		

		#region properties
		
		public COCSysEventTrigger SysEventTrigger
		{
			get
			{
				return m_sysEventTrigger;
			}
		}
		
		public string OCLiveFileSpec
		{
			get
			{
				return m_strOCLiveFileSpec;
			}
			
			set
			{
				SetProps(value);
			}
		}
		
		public string OCLiveFolder
		{
			get
			{
				return m_strOCLiveFolder;
			}
		}
		
		public string OwnerId
		{
			get
			{
				return m_strOwnerId;
			}
		}
		
		public string BRFileSpec
		{
			get
			{
				return m_strBRFileSpec;
			}
		}
		
		public string BROwnerId
		{
			get
			{
				return m_strBROwnerId;
			}
		}
				
		public bool IsSplitScreen
		{
			get
			{
				return m_bIsSplitScreen;
			}
		}
		
		public bool IsHorizontal
		{
			get
			{
				return m_bIsHorizontal;
			}
		}
		#endregion
		
	}
}
