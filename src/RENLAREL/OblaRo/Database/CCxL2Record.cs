/*
 * Represents a second-level media record in a case tree: it sits under an L1 parent record, owns a
 * collection of L3 child records, and owns a limits collection that is created only when first
 * needed. Fill and Delete keep the stored child count in step with the L3 collection, then write
 * this record back through its owning collection. Scene records point at another case record by
 * SourceId. GetSource resolves and caches that record, and children, child count, duration,
 * highlighter and display text then come from it. FillPropertiesBag, RefreshProperty and
 * SetProperty show and edit fields in a property grid, keyed by the L2_PROP_ ids. Start, Stop and
 * the tuned and PGLN values pass through to the first limit record.
 */
using System;
using System.Data;
using System.Data.Common;


using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;


namespace RENLAREL.OblaRo.Database
{
	/// <summary>
	/// Contains information on the media that make up the case
	/// </summary>
	public class CCxL2Record : CCxCaseRecord
	{
		#region Public property identifier

		/// <summary>
		/// Grid property ids that RefreshProperty and SetProperty switch on. Any id they do not
		/// match falls through to the limit record and the base class.
		/// </summary>
		protected const int L2_PROP_FIRST_ID = 2255;
		protected const int L2_PROP_BARCODE = 2256;
		protected const int L2_PROP_MEDIA_TYPE = 2257;
		protected const int L2_PROP_MEDIA_PATH = 2258;
		protected const int L2_PROP_FILENAME = 2259;
		protected const int L2_PROP_DISPLAY_ORDER = 2260;
		protected const int L2_PROP_CHILDREN = 2261;
		protected const int L2_PROP_BARCODE_ID = 2262;
		protected const int L2_PROP_ROOT_PATH = 2263;
		protected const int L2_PROP_REGISTERED_FROM = 2264;
		protected const int L2_PROP_MULTIPAGE_ID = 2265;
		protected const int L2_PROP_SCANNED = 2266;
		protected const int L2_PROP_HIDDEN = 2267;
		protected const int L2_PROP_AUTO_ADVANCE = 2268;
		protected const int L2_PROP_WAIT_SECONDS = 2269;
		protected const int L2_PROP_RELATIVE_PATH = 2270;
		protected const int L2_PROP_DURATION = 2271;
		protected const int L2_PROP_SOURCE_ID = 2272;
		protected const int L2_PROP_SOURCE_TYPE = 2273;
		protected const int L2_PROP_SOURCE_BARCODE = 2274;
		protected const int L2_PROP_SOURCE_FILENAME = 2275;
		protected const int L2_PROP_SOURCE_PATH = 2276;
		protected const int L2_PROP_SOURCE_DURATION = 2277;
		protected const int L2_PROP_SOURCE_NAME = 2278;
		protected const int L2_PROP_BATES_NUMBER = 2279;

		#endregion

		#region Protected member variables

		/// <summary>
		/// Set only through L1ID and copied by Clone. It is held separately from m_cxL1Record and
		/// is not kept in step with it here.
		/// </summary>
		protected long m_lL1ID;
		protected short m_sWaitSeconds;
		/// <summary>
		/// These strings start empty, so Length checks in GetFileName, GetText and GetIsPDF work on
		/// a freshly built record.
		/// </summary>
		protected string m_strRelativePath = "";
		protected string m_strFilename = "";
		protected string m_strSourceId = "";
		protected string m_batesNumber = "";
		/// <summary>
		/// Returned by SourceType only while no source record can be resolved.
		/// </summary>
		private EOCMediaTypes m_eSourceType;
		protected CCxL1Record m_cxL1Record;
		/// <summary>
		/// Created with the record and never replaced here. Its Database is set again just before
		/// each Fill, Add, Update and Delete call on it.
		/// </summary>
		private CCxL3Records m_cxL3Records = new CCxL3Records();
		/// <summary>
		/// Stays null until CreateCxLimits runs, which GetCxLimit, Add(CCxLimit) and Clone trigger.
		/// </summary>
		private CCxLimits m_cxLimits;
		/// <summary>
		/// Cache behind GetSource. Once it is non-null, no further lookup is made until CxSource is
		/// assigned.
		/// </summary>
		protected CCxCaseRecord m_cxSource;


		#endregion


		#region Constructor / destructor


		/// <summary>
		/// Builds a record with no parent, so GetParent returns null. CxL1 must be set before the
		/// Page and Segment branches of FillPropertiesBag, or RefreshProperty for the
		/// registered-from id, read it.
		/// </summary>
		public CCxL2Record()
		{
			Initialize(null);
		}


		public CCxL2Record(CCxL1Record cxL1Record)
		{
			Initialize(cxL1Record);
		}


		#endregion


		#region Public member methods


		/// <summary>
		/// Points the child collection at the owner's database, clears it and reloads it. If the
		/// stored ChildCount differs from the reloaded count, the count is corrected and saved
		/// through Collection.Update. Example: ChildCount 5, reload yields 3, so ChildCount becomes
		/// 3 and the record is updated. When the reload fails, false is returned and the child list
		/// stays cleared.
		/// </summary>
		public override bool Fill()
		{
			bool bResult = false;

			if (m_cxL3Records != null)
			{
				if (Collection != null)
				{
					m_cxL3Records.Database = Collection.Database;
				}

				m_cxL3Records.Clear();

				if ((bResult = m_cxL3Records.Fill()) == true)
				{
					if (ChildCount != m_cxL3Records.Count && Collection != null)
					{
						ChildCount = m_cxL3Records.Count;
						Collection.Update(this);
					}
				}
			}

			return bResult;
		}


		/// <summary>
		/// Creates the limit collection if it is missing, but does not fill it from the database.
		/// Returns false when creation failed or when the collection's Add returned null.
		/// </summary>
		public bool Add(CCxLimit cxLimit)
		{
			if (m_cxLimits == null)
			{
				CreateCxLimits();
			}

			return (m_cxLimits != null ? (m_cxLimits.Add(cxLimit) != null ? true : false) : false);
		}


		/// <summary>
		/// Links the child back to this record and stamps it with this record's AutoId before
		/// inserting it, so the record should already hold its database id. ChildCount is not
		/// changed here, unlike in Fill and Delete.
		/// </summary>
		public bool Add(CCxL3Record cxL3Record)
		{
			if (m_cxL3Records != null)
			{
				if (m_baseCollection != null)
				{
					m_cxL3Records.Database = (COCCaseDatabase)m_baseCollection.Database;
				}

				cxL3Record.CxL2 = this;

				cxL3Record.L2Id = AutoId;
				return (m_cxL3Records.Add(cxL3Record) != null ? true : false);
			}

			return false;
		}


		/// <summary>
		/// Returns the cached source, or looks it up by SourceId when SourceId is non-empty and a
		/// database is present. A lookup that finds nothing leaves the cache null, so the next call
		/// tries again.
		/// </summary>
		public CCxCaseRecord GetSource()
		{
			if (m_cxSource != null)
			{
				return m_cxSource;
			}

			if (SourceId != null && SourceId.Length > 0 && Database != null)
			{
				m_cxSource = Database.GetCaseRecord(SourceId, true);
			}

			return m_cxSource;
		}


		/// <summary>
		/// Re-stamps L2Id before saving, so the child is stored as belonging to this record.
		/// </summary>
		public bool Update(CCxL3Record cxL3Record)
		{
			if (m_cxL3Records != null)
			{
				if (m_baseCollection != null)
				{
					m_cxL3Records.Database = (COCCaseDatabase)m_baseCollection.Database;
				}

				cxL3Record.L2Id = AutoId;
				return m_cxL3Records.Update(cxL3Record);
			}
			return false;
		}


		/// <summary>
		/// The index is captured before deleting, because the later items shift down one place.
		/// Each of them then gets a 1-based DisplayOrder equal to its new position and is saved.
		/// Example: four children ordered 1 to 4, delete index 1; the items now at indices 1 and 2
		/// get orders 2 and 3. ChildCount is refreshed only when an owner collection exists.
		/// </summary>
		public bool Delete(CCxL3Record cxL3Record)
		{
			int iIndex = -1;

			if (m_cxL3Records == null)
			{
				return false;
			}

			if ((iIndex = m_cxL3Records.IndexOf(cxL3Record)) < 0)
			{
				return false;
			}

			if (Collection != null)
			{
				m_cxL3Records.Database = Collection.Database;
			}		

			if (m_cxL3Records.Delete(cxL3Record) == true)
			{
				for (int i = iIndex; i < m_cxL3Records.Count; i++)
				{
					m_cxL3Records[i].DisplayOrder = i + 1;
					m_cxL3Records.Update(m_cxL3Records[i]);
				}

				if (Collection != null)
				{
					ChildCount = m_cxL3Records.Count;
					Collection.Update(this);
				}

				return true;
			}

			return false;
		}



		/// <summary>
		/// Any child that is not a CCxL3Record makes the cast throw InvalidCastException.
		/// </summary>
		public override bool Delete(CCxCaseRecord cxChild)
		{
			return Delete((CCxL3Record)cxChild);
		}

		public override EOCDataTypes GetDataType()
		{
			return EOCDataTypes.Media;
		}

		public override EOCMediaLevels GetMediaLevel()
		{
			return EOCMediaLevels.L2;
		}

		/// <summary>
		/// A Scene whose source is a Designation or Clip presents the source's children. Every
		/// other record presents its own L3 list.
		/// </summary>
		public override CCxCaseRecords GetCxChildren()
		{
			if (MediaType == EOCMediaTypes.Scene && GetSource() != null)
			{
				if (GetSource().MediaType == EOCMediaTypes.Designation || GetSource().MediaType == EOCMediaTypes.Clip)
				{
					return GetSource().GetCxChildren();
				}
			}
			return m_cxL3Records;
		}

		/// <summary>
		/// Follows the same rule as GetCxChildren, so the count matches the list that is presented.
		/// </summary>
		public override long GetChildCount()
		{
			if (MediaType == EOCMediaTypes.Scene && GetSource() != null)
			{
				if (GetSource().MediaType == EOCMediaTypes.Designation || GetSource().MediaType == EOCMediaTypes.Clip)
				{
					return GetSource().GetChildCount();
				}
			}
			return base.GetChildCount();
		}


		public override CCxCaseRecord GetParent()
		{
			return m_cxL1Record;
		}

		/// <summary>
		/// Chooses the grid fields by media type, and types other than Page, Segment and Scene get
		/// only the base properties. Database must be set. The Page and Segment branches also read
		/// CxL1 without a null check.
		/// </summary>
		public override void FillPropertiesBag(COCProperties propertyBag)
		{
			base.FillPropertiesBag(propertyBag);
			switch (m_eMediaType)
			{
				case (EOCMediaTypes.Page):
					propertyBag.Add(L2_PROP_BARCODE, "Barcode", Database.GetBarcode(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					// Name is added under id 7, which no case in RefreshProperty matches. It
					// therefore reaches the default branch there.
					propertyBag.Add(7, "Name", m_strName, EOCPropertyCategories.Media, EOCPropGridEditors.Text);

					propertyBag.Add(L2_PROP_BATES_NUMBER, "Bates", m_batesNumber, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
					propertyBag.Add(L2_PROP_MEDIA_TYPE, "Type", m_eMediaType, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_MEDIA_PATH, "Path", GetFileSpec(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_FILENAME, "Filename", GetFileName(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_DISPLAY_ORDER, "Order", m_lDisplayOrder, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SCANNED, "Scanned", Scanned, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_CHILDREN, "Children", m_lChildCount, EOCPropertyCategories.Database, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_BARCODE_ID, "Barcode Id", m_lBarcodeId, EOCPropertyCategories.Database, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_REGISTERED_FROM, "Registered From", CxL1.RegisteredFrom, EOCPropertyCategories.Database, EOCPropGridEditors.None);
					break;
				case (EOCMediaTypes.Segment):
					// An audiovisual parent gets barcode, order and id fields plus a partial limit
					// display. Other segments show fewer fields, but show every limit field.
					if (CxL1.MediaType == EOCMediaTypes.AudioVisual)
					{
						propertyBag.Add(L2_PROP_BARCODE, "Barcode", Database.GetBarcode(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
						propertyBag.Add(7, "Name", m_strName, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
						propertyBag.Add(L2_PROP_BATES_NUMBER, "Bates", m_batesNumber, EOCPropertyCategories.Media, EOCPropGridEditors.Text);

						propertyBag.Add(L2_PROP_MEDIA_TYPE, "Type", m_eMediaType, EOCPropertyCategories.Media, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_MEDIA_PATH, "Path", GetFileSpec(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_FILENAME, "Filename", GetFileName(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_DISPLAY_ORDER, "Order", m_lDisplayOrder, EOCPropertyCategories.Media, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_CHILDREN, "Children", m_lChildCount, EOCPropertyCategories.Database, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_BARCODE_ID, "Barcode Id", m_lBarcodeId, EOCPropertyCategories.Database, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_REGISTERED_FROM, "Registered From", CxL1.RegisteredFrom, EOCPropertyCategories.Database, EOCPropGridEditors.None);
						if (GetCxLimit() != null)
						{
							GetCxLimit().FillPropertiesBag(propertyBag, true, false, true, false);
						}
						propertyBag.Add(L2_PROP_DURATION, "Duration", COCHelper.SecondsToString(GetDuration()), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					}
					else
					{
						propertyBag.Add(L2_PROP_MEDIA_TYPE, "Type", m_eMediaType, EOCPropertyCategories.Media, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_MEDIA_PATH, "Path", GetFileSpec(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
						propertyBag.Add(7, "Name", m_strName, EOCPropertyCategories.Media, EOCPropGridEditors.Text);
						propertyBag.Add(L2_PROP_BATES_NUMBER, "Bates", m_batesNumber, EOCPropertyCategories.Media, EOCPropGridEditors.Text);

						propertyBag.Add(L2_PROP_CHILDREN, "Children", m_lChildCount, EOCPropertyCategories.Database, EOCPropGridEditors.None);
						propertyBag.Add(L2_PROP_REGISTERED_FROM, "Registered From", CxL1.RegisteredFrom, EOCPropertyCategories.Database, EOCPropGridEditors.None);
						if (GetCxLimit() != null)
						{
							GetCxLimit().FillPropertiesBag(propertyBag, true, true, true, true);
						}
						propertyBag.Add(L2_PROP_DURATION, "Duration", COCHelper.SecondsToString(GetDuration()), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					}
					break;
				case (EOCMediaTypes.Scene):
					propertyBag.Add(L2_PROP_BARCODE, "Barcode", Database.GetBarcode(this), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_MEDIA_TYPE, "Type", m_eMediaType, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_DISPLAY_ORDER, "Order", m_lDisplayOrder, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_HIDDEN, "Hidden", Hidden, EOCPropertyCategories.Media, EOCPropGridEditors.Boolean);
					// Under a playlist parent the grid shows the inverse of the stored
					// auto-advance bit. RefreshProperty and SetProperty invert in the same way, so
					// edits round-trip. Example: bit set, playlist parent, so the grid shows
					// false; entering false stores true.
					if (CxL1 != null && CxL1.Playlist)
					{
						propertyBag.Add(L2_PROP_AUTO_ADVANCE, "Auto Advance", (bool)!AutoAdvance, EOCPropertyCategories.Media, EOCPropGridEditors.Boolean);
					}
					else
					{
						propertyBag.Add(L2_PROP_AUTO_ADVANCE, "Auto Advance", AutoAdvance, EOCPropertyCategories.Media, EOCPropGridEditors.Boolean);
					}
					propertyBag.Add(L2_PROP_WAIT_SECONDS, "Wait Seconds", WaitSeconds, EOCPropertyCategories.Media, EOCPropGridEditors.Integer);
					propertyBag.Add(L2_PROP_BARCODE_ID, "Barcode Id", m_lBarcodeId, EOCPropertyCategories.Database, EOCPropGridEditors.None);

					GetSourceProperties(propertyBag);
					break;
			}
		}

		/// <summary>
		/// Always adds the source id and type. The detail fields are added only when the source
		/// resolves. A Segment source is cast to CCxL2Record and a Designation or Clip source to
		/// CCxL3Record, so those sources must be of those classes. A Clip's limit is shown with the
		/// partial flag set, and a Designation's with all flags true.
		/// </summary>
		public void GetSourceProperties(COCProperties propertyBag)
		{
			CCxCaseRecord cxSource = null;

			propertyBag.Add(L2_PROP_SOURCE_ID, "Source", SourceId, EOCPropertyCategories.Media, EOCPropGridEditors.None);
			propertyBag.Add(L2_PROP_SOURCE_TYPE, "Source Type", SourceType, EOCPropertyCategories.Media, EOCPropGridEditors.None);

			if ((cxSource = GetSource()) == null)
			{
				return;
			}

			switch (cxSource.MediaType)
			{
				case (EOCMediaTypes.Page):
				case (EOCMediaTypes.Treatment):

					propertyBag.Add(L2_PROP_SOURCE_BARCODE, "Source Barcode", cxSource.GetBarcode(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_NAME, "Source Name", cxSource.Name, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_FILENAME, "Source Filename", cxSource.GetFileName(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_PATH, "Source Path", cxSource.GetFileSpec(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					break;

				case (EOCMediaTypes.Segment):

					propertyBag.Add(L2_PROP_SOURCE_BARCODE, "Source Barcode", cxSource.GetBarcode(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_NAME, "Source Name", cxSource.Name, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_FILENAME, "Source Filename", cxSource.GetFileName(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_PATH, "Source Path", cxSource.GetFileSpec(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_DURATION, "Source Duration", COCHelper.SecondsToString(cxSource.GetDuration()), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					if (((CCxL2Record)cxSource).GetCxLimit() != null)
					{
						((CCxL2Record)cxSource).GetCxLimit().FillPropertiesBag(propertyBag, true, false, true, false);
					}
					break;

				case (EOCMediaTypes.Designation):
				case (EOCMediaTypes.Clip):

					propertyBag.Add(L2_PROP_SOURCE_FILENAME, "Source Filename", cxSource.GetFileName(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_NAME, "Source Name", cxSource.Name, EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_PATH, "Source Path", cxSource.GetFileSpec(), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					propertyBag.Add(L2_PROP_SOURCE_DURATION, "Source Duration", COCHelper.SecondsToString(cxSource.GetDuration()), EOCPropertyCategories.Media, EOCPropGridEditors.None);
					if (((CCxL3Record)cxSource).GetCxLimit() != null)
					{
						if (cxSource.MediaType == EOCMediaTypes.Clip)
						{
							((CCxL3Record)cxSource).GetCxLimit().FillPropertiesBag(propertyBag, true, false, true, false);
						}
						else
						{
							((CCxL3Record)cxSource).GetCxLimit().FillPropertiesBag(propertyBag, true, true, true, true);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Reads the Filename column of this record's L2Media row by AutoId. With no matching row,
		/// ExecuteScalar yields null and the ToString call throws. Filename is replaced, and true
		/// returned, only when the stored value is non-empty and differs from the current one.
		/// </summary>
		public bool ReloadFilename()
		{
			string strFilename = null;

			if (Database != null)
			{
				using (IDbCommand cmdSelectFilename = Database.Connection.CreateCommand())
				{
					cmdSelectFilename.CommandText = "SELECT Filename FROM L2Media WHERE AutoId=" + AutoId;
					strFilename = cmdSelectFilename.ExecuteScalar().ToString();
				}
			}

			if (strFilename != null && strFilename.Length > 0 && strFilename != Filename)
			{
				Filename = strFilename;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Recomputes the value for one grid id. The media type value is left as it is. The source
		/// detail ids leave Value unchanged when no source resolves. Unmatched ids go to the first
		/// limit record (not for Page) and then to the base class, both seeing the same property.
		/// </summary>
		public override void RefreshProperty(COCProperty ocProperty)
		{
			switch (ocProperty.ID)
			{
				case L2_PROP_BARCODE:

					ocProperty.Value = Database.GetBarcode(this);
					break;
				case L2_PROP_BATES_NUMBER:

					ocProperty.Value = m_batesNumber;
					break;
				case L2_PROP_MEDIA_PATH:

					ocProperty.Value = GetFileSpec();
					break;
				case L2_PROP_FILENAME:

					ocProperty.Value = GetFileName();
					break;
				case L2_PROP_DISPLAY_ORDER:

					ocProperty.Value = m_lDisplayOrder;
					break;
				case L2_PROP_ROOT_PATH:

					ocProperty.Value = Database.GetFolderSpec(CxL1);
					break;
				case L2_PROP_REGISTERED_FROM:

					ocProperty.Value = CxL1.RegisteredFrom;
					break;
				case L2_PROP_CHILDREN:

					ocProperty.Value = m_lChildCount;
					break;
				case L2_PROP_BARCODE_ID:

					ocProperty.Value = m_lBarcodeId;
					break;
				case L2_PROP_SCANNED:

					ocProperty.Value = Scanned;
					break;
				case L2_PROP_HIDDEN:

					ocProperty.Value = Hidden;
					break;
				case L2_PROP_AUTO_ADVANCE:

					if (CxL1 != null && CxL1.Playlist)
					{
						ocProperty.Value = (bool)!AutoAdvance;
					}
					else
					{
						ocProperty.Value = AutoAdvance;
					}
					break;
				case L2_PROP_WAIT_SECONDS:

					ocProperty.Value = WaitSeconds;
					break;
				case L2_PROP_RELATIVE_PATH:

					ocProperty.Value = RelativePath;
					break;
				case L2_PROP_DURATION:

					ocProperty.Value = COCHelper.SecondsToString(GetDuration());
					break;
				case L2_PROP_SOURCE_ID:

					ocProperty.Value = SourceId;
					break;
				case L2_PROP_SOURCE_NAME:

					ocProperty.Value = Name;
					break;
				case L2_PROP_SOURCE_TYPE:

					ocProperty.Value = SourceType;
					break;
				case L2_PROP_SOURCE_BARCODE:

					if (GetSource() != null)
					{
						ocProperty.Value = Database.GetBarcode(GetSource());
					}
					break;
				case L2_PROP_SOURCE_FILENAME:

					if (GetSource() != null)
					{
						ocProperty.Value = GetSource().GetFileName();
					}
					break;
				case L2_PROP_SOURCE_PATH:

					if (GetSource() != null)
					{
						ocProperty.Value = GetSource().GetFileSpec();
					}
					break;
				case L2_PROP_SOURCE_DURATION:

					if (GetSource() != null)
					{
						ocProperty.Value = COCHelper.SecondsToString(GetSource().GetDuration());
					}
					break;
				case L2_PROP_MEDIA_TYPE:

					break;
				default:

					if (m_eMediaType != EOCMediaTypes.Page && GetCxLimit() != null)
					{
						GetCxLimit().RefreshProperty(ocProperty);
					}
					base.RefreshProperty(ocProperty);
					break;
			}
		}

		/// <summary>
		/// Returns whether the value was accepted. strMessage stays empty unless the base class
		/// sets it. A relative path is applied only after Database.CheckRelativePath accepts it.
		/// </summary>
		public override bool SetProperty(int iId, string strValue, bool bConfirmed, out string strMessage)
		{
			bool bResult = false;
			strMessage = "";
			switch (iId)
			{
				case L2_PROP_RELATIVE_PATH:
					if (Database != null && Database.CheckRelativePath(this, strValue, !bConfirmed))
					{
						bResult = Database.SetRelativePath(this, strValue);
					}
					break;

				case L2_PROP_HIDDEN:

					Hidden = COCHelper.StringToBool(strValue);
					bResult = true;
					break;

				case L2_PROP_BATES_NUMBER:

					BatesNumber = strValue;
					bResult = true;
					break;

				case L2_PROP_AUTO_ADVANCE:

					if (CxL1 != null && CxL1.Playlist)
					{
						AutoAdvance = !COCHelper.StringToBool(strValue);
					}
					else
					{
						AutoAdvance = COCHelper.StringToBool(strValue);
					}
					bResult = true;
					break;

				// An empty string sets 0. Text that does not parse, or that lies outside the short
				// range −32768 to 32767 (for example "40000"), throws inside the try. The
				// exception is swallowed, so the method returns false and WaitSeconds is left
				// unchanged.
				case L2_PROP_WAIT_SECONDS:
					try
					{
						if (strValue.Length > 0)
						{
							WaitSeconds = System.Convert.ToInt16(strValue);
						}
						else
						{
							WaitSeconds = 0;
						}
						bResult = true;
					}
					catch
					{
					}
					break;
				default:
					bResult = base.SetProperty(iId, strValue, bConfirmed, out strMessage);
					break;
			}
			return bResult;
		}

		/// <summary>
		/// Copies scene settings from the XML scene. Auto-advance is stored as given, without the
		/// playlist inversion that the grid applies.
		/// </summary>
		public void SetProperties(COCXmlScene xmlScene)
		{
			BarcodeId = xmlScene.BarcodeID;
			Hidden = xmlScene.IsHidden;
			AutoAdvance = xmlScene.AutoAdvance;
			WaitSeconds = (short)xmlScene.WaitSeconds;
		}

		/// <summary>
		/// Builds a copy under the given L1 record with AutoId 0, so it is treated as a new row. L3
		/// children and limits are not copied: the clone gets empty collections tied to this
		/// record's database. Its source cache is empty and is resolved again from SourceId.
		/// </summary>
		public CCxL2Record Clone(CCxL1Record l1RecordOfClone)
		{
			CCxL2Record cxL2Clone = new CCxL2Record(l1RecordOfClone);

			cxL2Clone.CxL3Records.SetDatabase(Database);

			cxL2Clone.CreateCxLimits();
			cxL2Clone.CxLimits.SetDatabase(Database);

			// the L2 specific member variables
			cxL2Clone.m_lAutoId = 0;
			cxL2Clone.m_lBarcodeId = m_lBarcodeId;
			cxL2Clone.m_lFlags = m_lFlags;
			cxL2Clone.m_eMediaType = m_eMediaType;
			cxL2Clone.m_lCreatedBy = m_lCreatedBy;
			cxL2Clone.m_tsCreatedOn = m_tsCreatedOn;
			cxL2Clone.m_bModified = m_bModified;
			cxL2Clone.m_lModifiedBy = m_lModifiedBy;
			cxL2Clone.m_lDisplayOrder = m_lDisplayOrder;
			cxL2Clone.m_tsModifiedOn = m_tsModifiedOn;
			cxL2Clone.m_strName = m_strName;
			cxL2Clone.m_bHolding = m_bHolding;

			cxL2Clone.m_eSourceType = m_eSourceType;
			cxL2Clone.m_lL1ID = m_lL1ID;
			cxL2Clone.m_strRelativePath = m_strRelativePath;
			cxL2Clone.m_strFilename = m_strFilename;
			cxL2Clone.m_strSourceId = m_strSourceId;
			cxL2Clone.m_batesNumber = m_batesNumber;
			cxL2Clone.m_sWaitSeconds = m_sWaitSeconds;
			return cxL2Clone;
		}

		/// <summary>
		/// Uses the L2 text mode from the application settings when both Database and AppSettings
		/// are present, and the base text otherwise.
		/// </summary>
		public override string GetText()
		{
			if (Database != null && Database.AppSettings != null)
			{
				return GetText(Database.AppSettings.L2TextMode);
			}
			else
			{
				return base.GetText();
			}
		}

		/// <summary>
		/// For a Scene, display order, barcode and Bates number are joined with " - ". The source's
		/// text, built from only the Barcode, Name and Filename bits of the mode, is then appended
		/// in parentheses. Example: mode DisplayOrder|Barcode, order 3 gives "3 - " plus the
		/// barcode, then "  (" plus the source text plus ")". Other types join order, barcode,
		/// name, Bates number and filename. Any empty name or filename is added without a
		/// separator.
		/// </summary>
		public override string GetText(EOCTextModes eMode)
		{
			string strText = "";
			string strSource = "";

			EOCTextModes eSourceMode = 0;

			if (MediaType == EOCMediaTypes.Scene)
			{
				if ((eMode & EOCTextModes.DisplayOrder) != 0)
				{
					strText = m_lDisplayOrder.ToString();
				}
				if ((eMode & EOCTextModes.Barcode) != 0)
				{
					if (strText.Length > 0)
					{
						strText += " - ";
					}
					strText += Database.GetBarcode(this);
				}
				if ((eMode & EOCTextModes.BatesNumber) != 0 && !string.IsNullOrWhiteSpace(BatesNumber))
				{
					if (strText.Length > 0)
					{
						strText += " - ";
					}
					strText += BatesNumber;
				}

				// The CxSource getter has already tried GetSource. If that found nothing, this
				// makes one more direct lookup, even when SourceId is empty.
				if (CxSource == null)
				{
					CxSource = Database.GetCaseRecord(SourceId, true);
				}

				if ((eMode & EOCTextModes.Barcode) != 0)
				{
					eSourceMode |= EOCTextModes.Barcode;
				}
				if ((eMode & EOCTextModes.Name) != 0)
				{
					eSourceMode |= EOCTextModes.Name;
				}
				if ((eMode & EOCTextModes.Filename) != 0)
				{
					eSourceMode |= EOCTextModes.Filename;
				}

				if (CxSource != null)
				{
					strSource = CxSource.GetText(eSourceMode);
				}
				else
				{
					// With no source record, the raw SourceId string stands in for the source
					// text.
					strSource = m_strSourceId;
				}

				// When no mode bit produced any text, the barcode is used, so the caption is not
				// blank.
				if (strText.Length == 0)
				{
					strText = Database.GetBarcode(this);
				}

				if (strSource.Length > 0)
				{
					strText += "  (" + strSource + ")";
				}
			}
			else 
			{
				if ((eMode & EOCTextModes.DisplayOrder) != 0)
				{
					strText = m_lDisplayOrder.ToString();
				}
				if ((eMode & EOCTextModes.Barcode) != 0)
				{
					if (strText.Length > 0)
					{
						strText += " - ";
					}
					strText += Database.GetBarcode(this);
				}
				if ((eMode & EOCTextModes.Name) != 0)
				{
					if (strText.Length > 0 && m_strName.Length > 0)
					{
						strText += " - ";
					}
					strText += m_strName;
				}
				if ((eMode & EOCTextModes.BatesNumber) != 0 && !string.IsNullOrWhiteSpace(BatesNumber))
				{
					if (strText.Length > 0)
					{
						strText += " - ";
					}
					strText += BatesNumber;
				}
				if ((eMode & EOCTextModes.Filename) != 0)
				{
					if (strText.Length > 0 && m_strFilename.Length > 0)
					{
						strText += " - ";
					}
					strText += m_strFilename;
				}
				if (strText.Length == 0)
				{
					strText = Database.GetBarcode(this);
				}
			}
			return strText;

		}

		/// <summary>
		/// A filename stored on this record takes precedence over the base class's filename.
		/// </summary>
		public override string GetFileName()
		{
			if (m_strFilename.Length > 0)
			{
				return m_strFilename;
			}
			else
			{
				return base.GetFileName();
			}
		}

		/// <summary>
		/// The media id comes from the parent L1 record. It is empty when there is no parent.
		/// </summary>
		public override string GetMediaId()
		{
			if (CxL1 != null)
			{
				return CxL1.GetMediaId();
			}
			return "";
		}

		/// <summary>
		/// On first use, creates the limits collection, fills it, and returns its first entry, or
		/// null when it is empty. If creation throws, m_cxLimits stays null and every later call
		/// tries again. When Add or Clone already created the collection, it is not filled here, so
		/// only limits added in memory are seen.
		/// </summary>
		public CCxLimit GetCxLimit()
		{
			if (m_cxLimits == null)
			{						
				if (CreateCxLimits() == false)
				{
					return null;
				}
				m_cxLimits.Fill();
			}

			if (m_cxLimits.Count > 0)
			{
				return m_cxLimits[0];
			}
			return null;
		}

		/// <summary>
		/// Returns −1 when the length is unknown, which is always the case for Page. A Scene takes
		/// its source's duration. A Segment uses Stop minus Start. If that is zero or less and the
		/// file exists, the database measures the file and the limit is rewritten as 0 to that
		/// length and saved. Example: Start 10, Stop 10 gives 0; the file measures 95.5, so the
		/// limit becomes 0 to 95.5.
		/// </summary>
		public override double GetDuration()
		{
			double dRuntime = -1;
			string strFilename = "";

			switch (MediaType)
			{
				case (EOCMediaTypes.Scene):

					if (GetSource() != null)
					{
						dRuntime = GetSource().GetDuration();
					}
					break;

				case (EOCMediaTypes.Segment):

					if (GetCxLimit() != null)
					{
						dRuntime = GetCxLimit().Stop - GetCxLimit().Start;
						if (dRuntime <= 0)
						{
							strFilename = GetFileSpec();
							if (strFilename.Length > 0 && System.IO.File.Exists(strFilename))
							{
								dRuntime = Database.GetDuration(strFilename);
								if (dRuntime > 0)
								{
									GetCxLimit().Start = 0;
									GetCxLimit().Stop = dRuntime;
									CxLimits.Update(GetCxLimit());
								}
							}
						}
					}
					break;

				case (EOCMediaTypes.Page):

					break;
			}
			return dRuntime;
		}

		/// <summary>
		/// True only for a Scene whose source is a Designation whose IsVideoDesignation flag is
		/// set.
		/// </summary>
		public bool GetIsVideoDesignation()
		{
			if (MediaType != EOCMediaTypes.Scene)
			{
				return false;
			}

			if (GetSource() == null)
			{
				return false;
			}

			if (GetSource().MediaType != EOCMediaTypes.Designation)
			{
				return false;
			}

			return ((CCxL3Record)GetSource()).IsVideoDesignation;
		}

		/// <summary>
		/// True for a Scene sourced from a Designation whose L2 record's L1 parent is a Deposition.
		/// Those parent links must be non-null.
		/// </summary>
		public bool GetHasScrollableText()
		{
			if (MediaType != EOCMediaTypes.Scene)
			{
				return false;
			}

			if (GetSource() == null)
			{
				return false;
			}

			if (GetSource().MediaType != EOCMediaTypes.Designation)
			{
				return false;
			}

			if (((CCxL3Record)GetSource()).CxL2.CxL1.MediaType != EOCMediaTypes.Deposition)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Once GetIsVideoDesignation passes, this reads the same flag again, so it returns the
		/// same result.
		/// </summary>
		public bool GetScrollText()
		{
			if (!GetIsVideoDesignation())
			{
				return false;
			}

			if (GetSource() == null)
			{
				return false;
			}

			return ((CCxL3Record)GetSource()).IsVideoDesignation;
		}

		/// <summary>
		/// Reads the highlighter id from the source designation's limit, or returns −1 when this is
		/// not a video designation.
		/// </summary>
		public long GetHighlighterId()
		{
			long lHighlighterId = -1;

			if (GetIsVideoDesignation() == true && GetSource() != null)
			{
				lHighlighterId = ((CCxL3Record)GetSource()).CxLimit.HighlighterId;
			}
			return lHighlighterId;
		}

		/// <summary>
		/// Writes to the source designation's limit in memory only; nothing is saved here. Returns
		/// false when this is not a video designation.
		/// </summary>
		public bool SetHighlighterId(long lHighlighterId)
		{
			bool bResult = false;

			if (GetIsVideoDesignation() == true && GetSource() != null)
			{
				((CCxL3Record)GetSource()).CxLimit.HighlighterId = lHighlighterId;

				bResult = true;
			}
			return bResult;
		}

		/// <summary>
		/// Like GetHighlighterId, but returns the highlighter object, or null.
		/// </summary>
		public CCxHighlighter GetCxHighlighter()
		{
			CCxHighlighter cxHighlighter = null;

			if (GetIsVideoDesignation() == true && GetSource() != null)
			{
				cxHighlighter = ((CCxL3Record)GetSource()).CxLimit.CxHighlighter;
			}
			return cxHighlighter;
		}

		/// <summary>
		/// Sets the highlighter on the source designation's limit in memory. Returns false when
		/// this is not a video designation.
		/// </summary>
		public bool SetCxHighlighter(CCxHighlighter cxHighlighter)
		{
			bool bResult = false;

			if (GetIsVideoDesignation() == true && GetSource() != null)
			{
				((CCxL3Record)GetSource()).CxLimit.CxHighlighter = cxHighlighter;
				bResult = true;
			}
			return bResult;
		}

		/// <summary>
		/// Checks the lower-cased extension of Filename. Example: "A.PDF" gives ".pdf", which is
		/// true. An empty Filename gives false, even if GetFileName would fall back to the base
		/// filename.
		/// </summary>
		public bool GetIsPDF()
		{
			string strExtension = "";
			bool bResult = false;

			if (Filename.Length > 0)
			{
				strExtension = System.IO.Path.GetExtension(Filename).ToLower();

				bResult = strExtension.EndsWith("pdf");
			}

			return bResult;
		}


		/// <summary>
		/// Returns true at once if the collection exists. Otherwise it links the new collection
		/// back to this record, takes the owner's database when there is one, and returns the
		/// result of Open. If Open returns false, the collection is still kept. Only an exception
		/// resets it to null.
		/// </summary>
		protected virtual bool CreateCxLimits()
		{
			if (m_cxLimits != null)
			{
				return true;
			}

			try
			{
				m_cxLimits = new CCxLimits();
				
				m_cxLimits.CxL2 = this;

				if (m_baseCollection != null)
				{
					m_cxLimits.Database = (COCCaseDatabase)m_baseCollection.Database;
				}

				return m_cxLimits.Open();
			}
			catch
			{
				m_cxLimits = null;
				return false;
			}
		}

		#endregion

		#region Private member methods

		/// <summary>
		/// The back-link lets the child collection reach this parent record.
		/// </summary>
		private void Initialize(CCxL1Record cxL1Record)
		{
			m_cxL3Records.CxL2 = this;
			m_cxL1Record = cxL1Record;
		}

		#endregion

		#region Public member properties


		public long L1ID
		{
			set { m_lL1ID = value; }
			get { return m_lL1ID; }
		}


		public short WaitSeconds
		{
			set { m_sWaitSeconds = value; }
			get { return m_sWaitSeconds; }
		}


		/// <summary>
		/// A resolved source's media type wins. The setter affects only the fallback used when no
		/// source resolves.
		/// </summary>
		public EOCMediaTypes SourceType
		{
			set { m_eSourceType = value; }
			get 
			{
				if (GetSource() != null)
				{
					return GetSource().MediaType;
				}
				else
				{
					return m_eSourceType; 
				}
			}
		}


		/// <summary>
		/// Assigning replaces the GetSource cache. Assigning null lets the next read look the
		/// source up again.
		/// </summary>
		public CCxCaseRecord CxSource
		{
			set { m_cxSource = value; }
			get { return GetSource(); }
		}

		public CCxL1Record CxL1
		{
			set { m_cxL1Record = value; }
			get { return m_cxL1Record; }
		}

		public string RelativePath
		{
			set { m_strRelativePath = value; }
			get { return m_strRelativePath; }
		}

		public bool HasScrollableText
		{
			get { return GetHasScrollableText(); }
		}

		public string Filename
		{
			set { m_strFilename = value; }
			get { return m_strFilename; }
		}

		public string SourceId
		{
			set { m_strSourceId = value; }
			get { return m_strSourceId; }
		}

		public CCxL3Records CxL3Records
		{
			get { return m_cxL3Records; }
		}


		public CCxLimits CxLimits
		{
			get { return m_cxLimits; }
		}

		public CCxLimit CxLimit
		{
			get { return GetCxLimit(); }
		}

		/// <summary>
		/// Start through StopTuned pass through to the first limit record. Reads give −1 or false
		/// when there is none, and writes are then ignored. No write is saved here.
		/// </summary>
		public double Start
		{
			get 
			{
				if (GetCxLimit() != null)
				{
					return GetCxLimit().Start;
				}
				return -1; 
			}
			set 
			{
				if (GetCxLimit() != null)
				{
					GetCxLimit().Start = value; 
				}
			}
		}

		public long FirstPGLN
		{
			get
			{
				if (GetCxLimit() != null)
				{
					return GetCxLimit().FirstPGLN;
				}
				return -1;
			}
			set
			{
				if (GetCxLimit() != null)
				{
					GetCxLimit().FirstPGLN = value;
				}
			}
		}

		public bool StartTuned
		{
			get
			{
				if (GetCxLimit() != null)
				{
					return GetCxLimit().StartTuned;
				}
				return false;
			}
			set
			{
				if (GetCxLimit() != null)
				{
					GetCxLimit().StartTuned = value;
				}
			}
		}

		public double Stop
		{
			get 
			{
				if (GetCxLimit() != null)
				{
					return GetCxLimit().Stop;
				}
				return -1; 
			}
			set 
			{
				if (GetCxLimit() != null)
				{
					GetCxLimit().Stop = value; 
				}
			}
		}

		public long LastPGLN
		{
			get
			{
				if (GetCxLimit() != null)
				{
					return GetCxLimit().LastPGLN;
				}
				return -1;
			}
			set
			{
				if (GetCxLimit() != null)
				{
					GetCxLimit().LastPGLN = value;
				}
			}
		}

		public bool StopTuned
		{
			get
			{
				if (GetCxLimit() != null)
				{
					return GetCxLimit().StopTuned;
				}
				return false;
			}
			set
			{
				if (GetCxLimit() != null)
				{
					GetCxLimit().StopTuned = value;
				}
			}
		}

		public string BatesNumber
		{
			get { return m_batesNumber; }
			set { m_batesNumber = value; }
		}

		/// <summary>
		/// Hidden, AutoAdvance, Scanned, ForceColor and ForceBW use separate bits 1, 2, 4, 8 and 16
		/// of the base flag word, so each can change without touching the others.
		/// </summary>
		public bool Hidden
		{
			get
			{
				return GetFlag(1L);
			}
			set
			{
				SetFlag(1L, value);
			}
		}

		public bool AutoAdvance
		{
			get
			{
				return GetFlag(2L);
			}
			set
			{
				SetFlag(2L, value);
			}
		}

		public bool Scanned
		{
			get
			{
				return GetFlag(4L);
			}
			set
			{
				SetFlag(4L, value);
			}
		}

		public bool ForceColor
		{
			get
			{
				return GetFlag(8L);
			}
			set
			{
				SetFlag(8L, value);
			}
		}

		public bool ForceBW
		{
			get
			{
				return GetFlag(16L);
			}
			set
			{
				SetFlag(16L, value);
			}
		}

		public long HighlighterId
		{
			get { return GetHighlighterId(); }
			set { SetHighlighterId(value); }
		}

		public CCxHighlighter CxHighlighter
		{
			get { return GetCxHighlighter(); }
			set { SetCxHighlighter(value); }
		}

		public bool IsPDF
		{
			get { return GetIsPDF(); }
		}

		#endregion
	}
}
