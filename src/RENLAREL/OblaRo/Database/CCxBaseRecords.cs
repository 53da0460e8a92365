/*
 * Keeps case records in memory and loads and saves them through record collections. A
 * CCxBaseRecords subclass names its table and fields. Fill runs a SELECT and copies each row into
 * the shared field buffer m_dbFields. It then asks GetNewRecord for an empty record and lets
 * Exchange copy the buffer into it. Writes go the other way: Exchange fills the buffer from a
 * record, and Insert or Update runs the generated parameterised SQL against it. Each record
 * reaches its database and error formatter through its collection.
 */
namespace RENLAREL.OblaRo.Database
{
	
	public class CCxBaseRecord : RENLAREL.OblaRo.CSLib.IOCComparable, RENLAREL.OblaRo.CSLib.ICxBaseRecord
	{
		
		/// <summary>
		/// Set by the constructor or the Collection setter, and by a collection when Fill or Insert
		/// hands it a record. While it is null, Database and ErrFormatter are null too.
		/// </summary>
		protected CCxBaseRecords m_baseCollection;
		
		public CCxBaseRecord()
		{
		}
		
		public CCxBaseRecord(CCxBaseRecords baseRecords)
		{
			m_baseCollection = baseRecords;
		}
		
		/// <summary>
		/// Returns null, which a caller can assign over its reference; the base class releases
		/// nothing.
		/// </summary>
		public virtual CCxBaseRecord Dispose()
		{
			return null;
		}
		
		public virtual RENLAREL.OblaRo.CSLib.EOCDataTypes GetDataType()
		{
			return RENLAREL.OblaRo.CSLib.EOCDataTypes.Unknown;
		}
		
		/// <summary>
		/// Key that Fill's bFindLoaded match, Delete and error reports use; the base gives an empty
		/// string, and CCxCaseRecord gives the AutoId as text.
		/// </summary>
		public virtual string GetKeyId()
		{
			return "";
		}
		
		/// <summary>
		/// A comparand that is not a CCxBaseRecord makes the cast throw, which is caught and gives
		/// -1.
		/// </summary>
		int RENLAREL.OblaRo.CSLib.IOCComparable.Compare(RENLAREL.OblaRo.CSLib.IOCComparable O, long lMode)
		{
			try {
				return Compare(((CCxBaseRecord)(O)), lMode);
			}
			catch {
				return -1;
			}
		}
		
		/// <summary>
		/// Identity only: 0 for the same object and -1 for any other, so it tells equal from
		/// unequal but gives no order. lMode is not consulted here.
		/// </summary>
		public virtual int Compare(CCxBaseRecord baseRecord, long lMode)
		{
			if ((object.ReferenceEquals(this, baseRecord) == true)) {
				return 0;
			}
			else {
				return -1;
			}
		}
		
		protected virtual void OnCollectionChanged()
		{
		}
		
		public CCxBaseRecords Collection {
			get {
				return m_baseCollection;
			}
			// Subclasses hear of the change through OnCollectionChanged, called after the field is
			// set.
			set {
				m_baseCollection = value;
				OnCollectionChanged();
			}
		}
		
		/// <summary>
		/// Null whenever the record has no collection.
		/// </summary>
		public COCBaseDatabase Database {
			get {
				if ((Collection != null)) {
					return Collection.Database;
				}
				else {
					return null;
				}
			}
		}
		
		public RENLAREL.OblaRo.CSLib.COCMessageFormatter ErrFormatter {
			get {
				if ((Collection != null)) {
					return Collection.ErrFormatter;
				}
				else {
					return null;
				}
			}
		}
	}
	
	public partial class CCxCaseRecord : CCxBaseRecord, RENLAREL.OblaRo.CSLib.ICxCaseRecord, RENLAREL.OblaRo.CSLib.ICxBaseRecord, RENLAREL.OblaRo.CSLib.IOCListViewCtrl
	{
		
		/// <summary>
		/// Property ids shared by FillPropertiesBag, SetProperty, GetPropertyId and
		/// RefreshProperty; NAME is the only one SetProperty accepts.
		/// </summary>
		public const int OCCASE_RECORD_PROP_AUTOID = 1;
		
		public const int OCCASE_RECORD_PROP_CASE_ID = 2;
		
		public const int OCCASE_RECORD_PROP_CREATED_BY = 3;
		
		public const int OCCASE_RECORD_PROP_CREATED_ON = 4;
		
		public const int OCCASE_RECORD_PROP_MODIFIED_BY = 5;
		
		public const int OCCASE_RECORD_PROP_MODIFIED_ON = 6;
		
		public const int OCCASE_RECORD_PROP_NAME = 7;
		
		public const int OCCASE_RECORD_PROP_DESCRIPTION = 8;
		
		public const int OCCASE_RECORD_PROP_ATTRIBUTES = 9;
		
		public const int OCCASE_RECORD_PROP_LAST = 255;
		
		protected long m_lAutoId;
		
		protected long m_lBarcodeId;
		
		/// <summary>
		/// Bit set changed one flag at a time by SetFlag and read by GetFlag; the Flags setter
		/// replaces it whole.
		/// </summary>
		protected long m_lFlags;
		
		protected RENLAREL.OblaRo.CSLib.EOCMediaTypes m_eMediaType;
		
		protected long m_lCreatedBy;
		
		protected bool m_bModified;
		
		protected long m_lModifiedBy;
		
		/// <summary>
		/// Count stored through ChildCount; it is not recomputed from GetCxChildren.
		/// </summary>
		protected long m_lChildCount;
		
		protected long m_lDisplayOrder;
		
		protected bool m_bHolding;
		
		/// <summary>
		/// Both timestamps hold the construction time until a load or a caller overwrites them.
		/// </summary>
		protected System.DateTime m_tsCreatedOn = System.DateTime.Now;

		protected System.DateTime m_tsModifiedOn = System.DateTime.Now;

		protected string m_strName = "";

		public CCxCaseRecord()
		{
		}
		
		public CCxCaseRecord(CCxCaseRecords cxCollection) : 
				base(((CCxBaseRecords)(cxCollection)))
		{
		}
		
		/// <summary>
		/// False when the record has no children collection (the base GetCxChildren returns null)
		/// or when that collection's Delete, which also removes the table row, fails.
		/// </summary>
		public virtual bool Delete(CCxCaseRecord cxChild)
		{
			return ((GetCxChildren() != null) 
						&& (GetCxChildren().Delete(((CCxBaseRecord)(cxChild))) == true));
		}
		
		/// <summary>
		/// Returns false when there are no children or cxReordered is null.
		/// </summary>
		public virtual bool Reorder(CCxCaseRecords cxReordered)
		{
			CCxCaseRecords cxOrder;
			CCxCaseRecords cxSorted = new CCxCaseRecords();
			int iIndex;
			int iIndex2;
			cxOrder = GetCxChildren();
			if ((cxOrder == null)) {
				return false;
			}
			if ((cxReordered == null)) {
				return false;
			}
			cxOrder.IsSorted = false;
			// Each child found in cxReordered gets DisplayOrder = its 1-based position there, and
			// is written only when that value changed. Entries that are not children are skipped
			// here.
			for (iIndex = 0; (iIndex < cxReordered.Count); iIndex++) {
				if (((iIndex2 = cxOrder.IndexOf(cxReordered[iIndex])) >= 0)) {
					if ((cxOrder[iIndex2].DisplayOrder != (iIndex + 1))) {
						cxOrder[iIndex2].DisplayOrder = (iIndex + 1);
						cxOrder.Update(cxOrder[iIndex2]);
					}
				}
			}
			// Children left out of cxReordered keep their old DisplayOrder and go after the listed
			// ones, in their current order. Example: children A,B,C,D with cxReordered C,A give
			// C=1, A=2 and the list C,A,B,D.
			foreach (CCxCaseRecord val in cxOrder)
				if (cxReordered.IndexOf(val) < 0)
					cxSorted.AddList(val);
			cxOrder.Clear();
			// Every entry of cxReordered is added, even one that was not a child before.
			foreach (CCxCaseRecord val in cxReordered)
				cxOrder.AddList(val);
			foreach (CCxCaseRecord val in cxSorted)
				cxOrder.AddList(val);
			OnReordered();
			if ((Collection != null)) {
				Collection.Update(this);
			}
			return true;
		}
		
		/// <summary>
		/// Empty when the record has no database to build the id from.
		/// </summary>
		public virtual string GetUniqueId()
		{
			if ((Database != null)) {
				return Database.GetUniqueId(this);
			}
			else {
				return "";
			}
		}
		
		/// <summary>
		/// eMode is not used; every text form ends in GetDefaultName, the AutoId as text, unless a
		/// subclass overrides GetText.
		/// </summary>
		public virtual string GetText(RENLAREL.OblaRo.CSLib.EOCTextModes eMode)
		{
			return this.GetText();
		}
		
		public virtual string GetText()
		{
			return this.GetDefaultName();
		}
		
		public virtual double GetDuration()
		{
			return -1;
		}
		
		public override string ToString()
		{
			return this.GetText();
		}
		
		public virtual string GetDisplayString()
		{
			return this.GetText();
		}
		
		public virtual string GetDefaultName()
		{
			return m_lAutoId.ToString();
		}
		
		/// <summary>
		/// Example: with flags 0x5, SetFlag(0x2, true) gives 0x7, and SetFlag(0x4, false) then
		/// gives 0x3.
		/// </summary>
		public virtual void SetFlag(long lFlag, bool bState)
		{
			if ((bState == true)) {
				m_lFlags = (m_lFlags | lFlag);
			}
			else {
				m_lFlags = (m_lFlags & ~lFlag);
			}
		}
		
		/// <summary>
		/// True when any bit of lFlag is set. With flags 0x5, GetFlag(0x4) and GetFlag(0x6) are
		/// true, while GetFlag(0x2) and GetFlag(0) are false.
		/// </summary>
		public virtual bool GetFlag(long lFlag)
		{
			return (((m_lFlags & lFlag)
						== 0) 
						== false);
		}
		
		/// <summary>
		/// Null Args gives false with no message, and a missing Property or Value sets
		/// Args.Message. Otherwise Args.Accepted is passed on as the confirmation flag and the
		/// resulting message is copied back into Args.
		/// </summary>
		public bool SetProperty(RENLAREL.OblaRo.CSLib.COCSetPropArgs Args)
		{
			bool bResult = false;
			string strMessage = "";
			if ((Args == null)) {
				return false;
			}
			if (((Args.Property == null) 
						|| (Args.Value == null))) {
				Args.Message = "Invalid arguments";
				return false;
			}
			bResult = SetProperty(Args.Property.ID, Args.Value, Args.Accepted, out strMessage);
			Args.Message = strMessage;
			return bResult;
		}
		
		/// <summary>
		/// Only the name can be set; any other id, the description id included, gives false with a
		/// read-only message. bConfirmed is not consulted here.
		/// </summary>
		public virtual bool SetProperty(int iId, string strValue, bool bConfirmed, out string strMessage)
		{
			strMessage = "";
			switch (iId)
			{
				case RENLAREL.OblaRo.Database.CCxCaseRecord.OCCASE_RECORD_PROP_NAME:
					m_strName = strValue;
					return true;
				default:
					if ((strMessage != null)) {
						strMessage = "The property is read only";
					}
					return false;
			}
		}
		
		/// <summary>
		/// The shorter overloads chain down to the four-argument form, with bConfirmed false when
		/// it is not given.
		/// </summary>
		public virtual bool SetProperty(int iId, string strValue, bool bConfirmed)
		{
			string strMessage = "";
			return SetProperty(iId, strValue, bConfirmed, out strMessage);
		}
		
		public virtual bool SetProperty(int iId, string strValue, out string strMessage)
		{
			return SetProperty(iId, strValue, false, out strMessage);
		}
		
		public virtual bool SetProperty(int iId, string strValue)
		{
			string strMessage = "";
			return SetProperty(iId, strValue, out strMessage);
		}
		
		public override RENLAREL.OblaRo.CSLib.EOCDataTypes GetDataType()
		{
			return RENLAREL.OblaRo.CSLib.EOCDataTypes.Media;
		}
		
		public virtual RENLAREL.OblaRo.CSLib.EOCMediaLevels GetMediaLevel()
		{
			return RENLAREL.OblaRo.CSLib.EOCMediaLevels.None;
		}
		
		public virtual System.DateTime GetCreatedOn()
		{
			return m_tsCreatedOn;
		}
		
		public virtual long GetCreatedBy()
		{
			return m_lCreatedBy;
		}
		
		public virtual System.DateTime GetModifiedOn()
		{
			return m_tsModifiedOn;
		}
		
		public virtual long GetModifiedBy()
		{
			return m_lModifiedBy;
		}
		
		public virtual long GetFlags()
		{
			return m_lFlags;
		}
		
		public virtual bool GetSplitScreen()
		{
			return false;
		}
		
		public virtual long GetChildCount()
		{
			return m_lChildCount;
		}
		
		public virtual CCxCaseRecord GetParent()
		{
			return null;
		}
		
		/// <summary>
		/// 0 when there is no parent; the parent's id is read through ICxCaseRecord.GetAutoId,
		/// which returns AutoId.
		/// </summary>
		public virtual long GetParentId()
		{
			long lId = 0;
			RENLAREL.OblaRo.CSLib.ICxCaseRecord pRecord = null;
			CCxCaseRecord record = this.GetParent();
			pRecord = ((RENLAREL.OblaRo.CSLib.ICxCaseRecord)(record));
			if ((record != null)) {
				lId = pRecord.GetAutoId();
			}
			return lId;
		}
		
		public virtual RENLAREL.OblaRo.CSLib.EOCMediaTypes GetParentMediaType()
		{
			if ((GetParent() != null)) {
				return GetParent().MediaType;
			}
			return RENLAREL.OblaRo.CSLib.EOCMediaTypes.Unknown;
		}
		
		/// <summary>
		/// Collects up to four ancestors of each record, then tests in a fixed order where the
		/// first match wins. The order is: same object, caseRecord is this record's parent,
		/// caseRecord is this record's child, shared parent (None), and this record two to four
		/// levels above caseRecord (Grandchild). Last, when bCheckGrandparent is set, caseRecord
		/// two to four levels above this (Grandparent). caseRecord must not be null.
		/// </summary>
		public virtual RENLAREL.OblaRo.CSLib.EOCRelationships GetRelationship(CCxCaseRecord caseRecord, bool bCheckGrandparent)
		{
			CCxCaseRecord recordParent;
			CCxCaseRecord recordGrandpa;
			CCxCaseRecord recordGreatgrandpa;
			CCxCaseRecord recordGreatgreatgrandpa;
			CCxCaseRecord thisParent;
			CCxCaseRecord thisGrandpa;
			CCxCaseRecord thisGreatgrandpa;
			CCxCaseRecord thisGreatgreatgrandpa;
			recordParent = caseRecord.GetParent();
			recordGrandpa= null;
			recordGreatgrandpa = null;
			recordGreatgreatgrandpa  = null;
			if ((recordParent != null)) {
				recordGrandpa = recordParent.GetParent();
				if ((recordGrandpa != null)) {
					recordGreatgrandpa = recordGrandpa.GetParent();
					if ((recordGreatgrandpa != null)) {
						recordGreatgreatgrandpa = recordGreatgrandpa.GetParent();
					}
				}
			}
			thisParent = GetParent();
			thisGrandpa = null;
			thisGreatgrandpa = null;
			thisGreatgreatgrandpa = null;
			if ((thisParent != null)) {
				thisGrandpa = thisParent.GetParent();
				if ((thisGrandpa != null)) {
					thisGreatgrandpa = thisGrandpa.GetParent();
					if ((thisGreatgrandpa != null)) {
						thisGreatgreatgrandpa = thisGreatgrandpa.GetParent();
					}
				}
			}
			if ((object.ReferenceEquals(this, caseRecord) == true)) {
				return RENLAREL.OblaRo.CSLib.EOCRelationships.Same;
			}
			else {
				if (((thisParent != null) 
						&& (object.ReferenceEquals(thisParent, caseRecord) == true))) {
					return RENLAREL.OblaRo.CSLib.EOCRelationships.Parent;
				}
				else {
					// A parentless caseRecord still counts as a child when this record's children
					// collection contains it.
					if (((this == recordParent) 
								|| ((recordParent == null) 
								&& ((this.GetCxChildren() != null) 
								&& (this.GetCxChildren().Contains(caseRecord) == true))))) {
						return RENLAREL.OblaRo.CSLib.EOCRelationships.Child;
					}
					else {
						// Siblings give None before the grandchild test is reached.
						if (((thisParent != null) 
									&& ((recordParent != null) 
									&& (object.ReferenceEquals(thisParent, recordParent) == true)))) {
							return RENLAREL.OblaRo.CSLib.EOCRelationships.None;
						}
						else {
							if (((this == recordGrandpa) 
										|| ((this == recordGreatgrandpa) 
										|| (this == recordGreatgreatgrandpa)))) {
								return RENLAREL.OblaRo.CSLib.EOCRelationships.Grandchild;
							}
							else {
								// Without bCheckGrandparent an ancestor of this record gives None;
								// so does any ancestor more than four levels up.
								if ((bCheckGrandparent == true)) {
									if (((caseRecord == thisGrandpa) 
												|| ((caseRecord == thisGreatgrandpa) 
												|| (caseRecord == thisGreatgreatgrandpa)))) {
										return RENLAREL.OblaRo.CSLib.EOCRelationships.Grandparent;
									}
								}
							}
						}
					}
				}
			}
			return RENLAREL.OblaRo.CSLib.EOCRelationships.None;
		}
		
		/// <summary>
		/// True when caseRecord descends from this record at any depth: caseRecord's parent chain
		/// is walked to the root looking for this object. A record is not its own descendant, and
		/// null gives false.
		/// </summary>
		public virtual bool IsDescendant(CCxCaseRecord caseRecord)
		{
			CCxCaseRecord caseParent;
			if ((caseRecord == null)) {
				return false;
			}
			caseParent = caseRecord.GetParent();
			while ((caseParent != null)) {
				if ((object.ReferenceEquals(caseParent, this) == true)) {
					return true;
				}
				caseParent = caseParent.GetParent();
			}
			return false;
		}
		
		/// <summary>
		/// Reverse of IsDescendant: walks this record's own parent chain looking for caseRecord.
		/// </summary>
		public virtual bool IsAncestor(CCxCaseRecord caseRecord)
		{
			CCxCaseRecord caseParent;
			if ((caseRecord == null)) {
				return false;
			}
			caseParent = this.GetParent();
			while ((caseParent != null)) {
				if ((object.ReferenceEquals(caseParent, caseRecord) == true)) {
					return true;
				}
				caseParent = caseParent.GetParent();
			}
			return false;
		}
		
		/// <summary>
		/// File name part of GetFileSpec, or empty when the spec is empty, as it is without a
		/// database.
		/// </summary>
		public virtual string GetFileName()
		{
			string strSpec;
			strSpec = this.GetFileSpec();
			if ((strSpec.Length > 0)) {
				return System.IO.Path.GetFileName(strSpec);
			}
			return "";
		}
		
		public virtual string GetFileSpec()
		{
			if ((Database != null)) {
				return Database.GetFileSpec(this);
			}
			return "";
		}
		
		public virtual string GetBarcode()
		{
			if ((Database != null)) {
				return Database.GetBarcode(this);
			}
			return "";
		}
		
		public virtual long GetBarcodeId()
		{
			return m_lBarcodeId;
		}
		
		public virtual string GetName()
		{
			return m_strName;
		}
		
		/// <summary>
		/// The base has no children, so Delete and Reorder give false and the contains test in
		/// GetRelationship never matches.
		/// </summary>
		public virtual CCxCaseRecords GetCxChildren()
		{
			return null;
		}
		
		public virtual bool Fill()
		{
			return false;
		}
		
		public virtual string GetMediaId()
		{
			return "";
		}
		
		public virtual bool CanBeCleaned(bool bFill)
		{
			return false;
		}
		
		/// <summary>
		/// Needs Collection and its Database, which are dereferenced for the case id and the user
		/// names. Adds seven Database-category entries; the name and description are not among
		/// them.
		/// </summary>
		public virtual void FillPropertiesBag(RENLAREL.OblaRo.CSLib.COCProperties propertyBag)
		{
			propertyBag.Add(OCCASE_RECORD_PROP_AUTOID, "Database Id", m_lAutoId, RENLAREL.OblaRo.CSLib.EOCPropertyCategories.Database, RENLAREL.OblaRo.CSLib.EOCPropGridEditors.None);
			propertyBag.Add(OCCASE_RECORD_PROP_CASE_ID, "Case Id", this.Collection.Database.GetUniqueId(this), RENLAREL.OblaRo.CSLib.EOCPropertyCategories.Database, RENLAREL.OblaRo.CSLib.EOCPropGridEditors.None);
			propertyBag.Add(OCCASE_RECORD_PROP_ATTRIBUTES, "Flags", m_lFlags, RENLAREL.OblaRo.CSLib.EOCPropertyCategories.Database, RENLAREL.OblaRo.CSLib.EOCPropGridEditors.None);
			propertyBag.Add(OCCASE_RECORD_PROP_CREATED_BY, "Created By", this.Collection.Database.GetUserName(m_lCreatedBy), RENLAREL.OblaRo.CSLib.EOCPropertyCategories.Database, RENLAREL.OblaRo.CSLib.EOCPropGridEditors.None);
			propertyBag.Add(OCCASE_RECORD_PROP_CREATED_ON, "Created On", m_tsCreatedOn, RENLAREL.OblaRo.CSLib.EOCPropertyCategories.Database, RENLAREL.OblaRo.CSLib.EOCPropGridEditors.None);
			propertyBag.Add(OCCASE_RECORD_PROP_MODIFIED_BY, "Modified By", this.Collection.Database.GetUserName(m_lModifiedBy), RENLAREL.OblaRo.CSLib.EOCPropertyCategories.Database, RENLAREL.OblaRo.CSLib.EOCPropGridEditors.None);
			propertyBag.Add(OCCASE_RECORD_PROP_MODIFIED_ON, "Modified On", m_tsModifiedOn, RENLAREL.OblaRo.CSLib.EOCPropertyCategories.Database, RENLAREL.OblaRo.CSLib.EOCPropGridEditors.None);
		}
		
		/// <summary>
		/// Case-insensitive, so "name" and "NAME" both give OCCASE_RECORD_PROP_NAME; any other name
		/// gives -1.
		/// </summary>
		public virtual int GetPropertyId(string strName)
		{
			if ((string.Compare(strName, "Name", true) == 0)) {
				return RENLAREL.OblaRo.Database.CCxCaseRecord.OCCASE_RECORD_PROP_NAME;
			}
			if ((string.Compare(strName, "Description", true) == 0)) {
				return RENLAREL.OblaRo.Database.CCxCaseRecord.OCCASE_RECORD_PROP_DESCRIPTION;
			}
			return -1;
		}
		
		/// <summary>
		/// Each property is refreshed inside its own try, so one that throws, such as a user-name
		/// lookup without a database, does not stop the rest.
		/// </summary>
		public virtual void RefreshProperties(RENLAREL.OblaRo.CSLib.COCProperties propertyBag)
		{
			foreach (RENLAREL.OblaRo.CSLib.COCProperty ocProperty in propertyBag) {
				try {
					RefreshProperty(ocProperty);
				}
				catch {
				}
			}
		}
		
		/// <summary>
		/// Only flags, modified-by, modified-on and name are refreshed; any other id keeps the
		/// value it was filled with.
		/// </summary>
		public virtual void RefreshProperty(RENLAREL.OblaRo.CSLib.COCProperty ocProperty)
		{
			switch (ocProperty.ID)
			{
				case RENLAREL.OblaRo.Database.CCxCaseRecord.OCCASE_RECORD_PROP_ATTRIBUTES:
					ocProperty.Value = m_lFlags;
					break;
				case RENLAREL.OblaRo.Database.CCxCaseRecord.OCCASE_RECORD_PROP_MODIFIED_BY:
					ocProperty.Value = this.Collection.Database.GetUserName(m_lModifiedBy);
					break;
				case RENLAREL.OblaRo.Database.CCxCaseRecord.OCCASE_RECORD_PROP_MODIFIED_ON:
					ocProperty.Value = m_tsModifiedOn;
					break;
				case RENLAREL.OblaRo.Database.CCxCaseRecord.OCCASE_RECORD_PROP_NAME:
					ocProperty.Value = m_strName;
					break;
			}
		}
		
		public virtual long GetDisplayOrder()
		{
			return m_lDisplayOrder;
		}
		
		public virtual void OnReordered()
		{
		}
		
		/// <summary>
		/// Serialises the entries FillPropertiesBag writes, so it needs a collection with a
		/// database in the same way.
		/// </summary>
		public virtual System.Xml.XmlNode ToXmlNode(System.Xml.XmlDocument xmlDocument, string strName)
		{
			RENLAREL.OblaRo.CSLib.COCProperties propertyBag = new RENLAREL.OblaRo.CSLib.COCProperties();
			FillPropertiesBag(propertyBag);
			return propertyBag.ToXmlNode(xmlDocument, strName);
		}
		
		/// <summary>
		/// Used as the key by CCxBaseRecords.Fill with bFindLoaded and by Delete, which parses it
		/// back into a number.
		/// </summary>
		public override string GetKeyId()
		{
			return AutoId.ToString();
		}
		
		/// <summary>
		/// The base supplies no columns, no values and image -1; the IOCListViewCtrl members below
		/// forward here.
		/// </summary>
		public virtual string[] GetListViewNames(int iDisplayMode)
		{
			return null;
		}
		
		public virtual string[] GetListViewValues(int iDisplayMode)
		{
			return null;
		}
		
		public virtual int GetListViewImage(int iDisplayMode)
		{
			return -1;
		}
		
		/// <summary>
		/// Hides the base Collection but shares m_baseCollection; the getter's cast throws when the
		/// stored collection is not a CCxCaseRecords.
		/// </summary>
		public CCxCaseRecords Collection {
			get {
				return ((CCxCaseRecords)(m_baseCollection));
			}
			set {
				m_baseCollection = value;
				OnCollectionChanged();
			}
		}
		
		/// <summary>
		/// Cast of the base Database; null when the record has no collection.
		/// </summary>
		public COCCaseDatabase Database {
			get {
				return ((COCCaseDatabase)(base.Database));
			}
		}
		
		public long AutoId {
			get {
				return m_lAutoId;
			}
			set {
				m_lAutoId = value;
			}
		}
		
		/// <summary>
		/// Getters of these properties go through the virtual Get methods, so overrides show
		/// through; setters write the fields directly.
		/// </summary>
		public long BarcodeId {
			get {
				return this.GetBarcodeId();
			}
			set {
				m_lBarcodeId = value;
			}
		}
		
		public RENLAREL.OblaRo.CSLib.EOCMediaTypes MediaType {
			get {
				return m_eMediaType;
			}
			set {
				m_eMediaType = value;
			}
		}
		
		public long Flags {
			get {
				return m_lFlags;
			}
			set {
				m_lFlags = value;
			}
		}
		
		public long ChildCount {
			get {
				return this.GetChildCount();
			}
			set {
				m_lChildCount = value;
			}
		}
		
		public long DisplayOrder {
			get {
				return this.GetDisplayOrder();
			}
			set {
				m_lDisplayOrder = value;
			}
		}
		
		public string Name {
			get {
				return this.GetName();
			}
			set {
				m_strName = value;
			}
		}
		
		public long CreatedBy {
			get {
				return this.GetCreatedBy();
			}
			set {
				m_lCreatedBy = value;
			}
		}
		
		public System.DateTime CreatedOn {
			get {
				return this.GetCreatedOn();
			}
			set {
				m_tsCreatedOn = value;
			}
		}
		
		public bool Modified {
			get {
				return m_bModified;
			}
			set {
				m_bModified = value;
			}
		}
		
		public long ModifiedBy {
			get {
				return this.GetModifiedBy();
			}
			set {
				m_lModifiedBy = value;
			}
		}
		
		public System.DateTime ModifiedOn {
			get {
				return this.GetModifiedOn();
			}
			set {
				m_tsModifiedOn = value;
			}
		}
		
		public string DisplayString {
			get {
				return this.GetDisplayString();
			}
		}
		
		public bool Holding {
			get {
				return m_bHolding;
			}
			set {
				m_bHolding = value;
			}
		}
		
		long RENLAREL.OblaRo.CSLib.ICxCaseRecord.GetAutoId()
		{
			return AutoId;
		}
		
		RENLAREL.OblaRo.CSLib.ICxCaseRecord RENLAREL.OblaRo.CSLib.ICxCaseRecord.GetParent()
		{
			return this.GetParent();
		}
		
		RENLAREL.OblaRo.CSLib.EOCMediaTypes RENLAREL.OblaRo.CSLib.ICxCaseRecord.GetMediaType()
		{
			return m_eMediaType;
		}
		
		System.Xml.XmlNode RENLAREL.OblaRo.CSLib.ICxCaseRecord.GetXmlNode(System.Xml.XmlDocument xmlDocument, string strName)
		{
			return ToXmlNode(xmlDocument, strName);
		}
		
		RENLAREL.OblaRo.CSLib.EOCRelationships RENLAREL.OblaRo.CSLib.ICxCaseRecord.GetRelationship(RENLAREL.OblaRo.CSLib.ICxCaseRecord IRecord)
		{
			// The cast throws for an implementation that is not a CCxCaseRecord; grandparents are
			// always checked on this path.
			return GetRelationship(((CCxCaseRecord)(IRecord)), true);
		}
		
		double RENLAREL.OblaRo.CSLib.ICxCaseRecord.GetDuration()
		{
			return this.GetDuration();
		}
		
		string[] RENLAREL.OblaRo.CSLib.IOCListViewCtrl.GetColumnNames(int iDisplayMode)
		{
			return GetListViewNames(iDisplayMode);
		}
		
		string[] RENLAREL.OblaRo.CSLib.IOCListViewCtrl.GetValues(int iDisplayMode)
		{
			return GetListViewValues(iDisplayMode);
		}
		
		int RENLAREL.OblaRo.CSLib.IOCListViewCtrl.GetImageIndex(int iDisplayMode)
		{
			return GetListViewImage(iDisplayMode);
		}
				
		/// <summary>
		/// Case-insensitive name order through COCHelper.StrCompare.
		/// </summary>
		public sealed class ComparerNameAscending : System.Collections.Generic.IComparer<CCxCaseRecord>, System.Collections.IComparer
		{
			public int Compare(object a, object b)
			{
				return Compare(((CCxCaseRecord)(a)), ((CCxCaseRecord)(b)));
			}
			
			public int Compare(CCxCaseRecord a, CCxCaseRecord b)
			{
				return RENLAREL.OblaRo.CSLib.COCHelper.StrCompare(a.Name, b.Name, true);
			}
		}
				
		/// <summary>
		/// GetBarcode needs each record's database; without one, both sides compare as empty
		/// strings.
		/// </summary>
		public sealed class ComparerBarcodeAscending : System.Collections.Generic.IComparer<CCxCaseRecord>, System.Collections.IComparer
		{
			public int Compare(object a, object b)
			{
				return Compare(((CCxCaseRecord)(a)), ((CCxCaseRecord)(b)));
			}
			
			public int Compare(CCxCaseRecord a, CCxCaseRecord b)
			{
				return RENLAREL.OblaRo.CSLib.COCHelper.StrCompare(a.GetBarcode(), b.GetBarcode(), true);
			}
		}
				
		/// <summary>
		/// Older modification first; equal timestamps give 0.
		/// </summary>
		public sealed class ComparerDateModifiedAscending : System.Collections.Generic.IComparer<CCxCaseRecord>, System.Collections.IComparer
		{
			public int Compare(object a, object b)
			{
				return Compare(((CCxCaseRecord)(a)), ((CCxCaseRecord)(b)));
			}
			
			public int Compare(CCxCaseRecord a, CCxCaseRecord b)
			{
				if ((a.GetModifiedOn() > b.GetModifiedOn())) {
					return 1;
				}
				else {
					if ((a.GetModifiedOn() < b.GetModifiedOn())) {
						return -1;
					}
					else {
						return 0;
					}
				}
			}
		}
				
		public sealed class ComparerDateCreatedAscending : System.Collections.Generic.IComparer<CCxCaseRecord>, System.Collections.IComparer
		{
			public int Compare(object a, object b)
			{
				return Compare(((CCxCaseRecord)(a)), ((CCxCaseRecord)(b)));
			}
			
			public int Compare(CCxCaseRecord a, CCxCaseRecord b)
			{
				if ((a.GetCreatedOn() > b.GetCreatedOn())) {
					return 1;
				}
				else {
					if ((a.GetCreatedOn() < b.GetCreatedOn())) {
						return -1;
					}
					else {
						return 0;
					}
				}
			}
		}
				
		/// <summary>
		/// Lower DisplayOrder first; equal values give 0.
		/// </summary>
		public sealed class ComparerDisplayOrderAscending : System.Collections.Generic.IComparer<CCxCaseRecord>, System.Collections.IComparer
		{
			public int Compare(object a, object b)
			{
				return Compare(((CCxCaseRecord)(a)), ((CCxCaseRecord)(b)));
			}
			
			public int Compare(CCxCaseRecord a, CCxCaseRecord b)
			{
				if ((a.DisplayOrder == b.DisplayOrder)) {
					return 0;
				}
				else {
					if ((a.DisplayOrder >= b.DisplayOrder)) {
						return 1;
					}
					return -1;
				}
			}
		}
		
		public sealed partial class ComparerMulti<TL1Media, TL2Media, TNotebook> : System.Collections.Generic.IComparer<CCxCaseRecord>, System.Collections.IComparer where TL1Media : System.Collections.Generic.IComparer<CCxCaseRecord>, new() where TL2Media : System.Collections.Generic.IComparer<CCxCaseRecord>, new() where TNotebook : System.Collections.Generic.IComparer<CCxCaseRecord>, new()
		{
			
			/// <summary>
			/// One instance of each comparer, made once in the constructor through the new()
			/// constraints and reused for every comparison.
			/// </summary>
			private TL1Media l1Comparer;
			
			private TL2Media l2Comparer;

			private TNotebook notebookComparer;
			
			public int Compare(object a, object b)
			{
				return Compare(((CCxCaseRecord)(a)), ((CCxCaseRecord)(b)));
			}
			
			public ComparerMulti()
			{
				l1Comparer = new TL1Media();
				l2Comparer = new TL2Media();
				notebookComparer = new TNotebook();
			}
			
			/// <summary>
			/// Notebooks by the notebook comparer, L1 records by the L1 comparer and the lower
			/// levels by the L2 comparer; records of different levels go in level order.
			/// </summary>
			public int Compare(CCxCaseRecord a, CCxCaseRecord b)
			{
				// A notebook paired with a non-notebook falls through to the level test.
				if (a is CCxNotebookRecord && b is CCxNotebookRecord) {
					return notebookComparer.Compare(a, b);
				}
				// Example: levels 1 and 2 as ints give -1, so the lower level sorts first whatever
				// the names.
				if (a.GetMediaLevel() != b.GetMediaLevel()) {
					return ((int)a.GetMediaLevel()).CompareTo((int)b.GetMediaLevel());
				}
				// Both records share a level from here on, and only the type of a picks the
				// comparer.
				if (a is CCxL1Record) {
					return l1Comparer.Compare(a, b);
				}
				return l2Comparer.Compare(a, b);
			}
		}
	}
	
	/// <summary>
	/// Base of the record collections: one table of the database, read into records through the
	/// field buffer m_dbFields (field i is named GetFieldNames()[i]) and the subclass's Exchange,
	/// and written with the SQL its subclass builds. Add, InsertList, AddList and RemoveList work
	/// on the list only; Update, Delete and Flush write to the table.
	/// </summary>
	public class CCxBaseRecords : RENLAREL.OblaRo.CSLib.COCSortedCollection
	{
		
		/// <summary>
		/// Set by the constructor or SetDatabase. While it is null, Fill, Update and Delete give
		/// false and Insert gives null, but Flush still empties the list.
		/// </summary>
		protected COCBaseDatabase m_database;
		
		protected string m_strTableName = "";
		
		/// <summary>
		/// Shared buffer with one field per GetFieldNames entry. Fill overwrites it for each row
		/// before Exchange reads it, and Update and Insert overwrite it through Exchange before
		/// executing. Its contents hold only for the call in progress.
		/// </summary>
		protected COCRecordFields m_dbFields;
		
		private object m_owner1;
		
		/// <summary>
		/// SetNames and SetFields are virtual and run here, in the base constructor, before any
		/// subclass constructor body has run.
		/// </summary>
		public CCxBaseRecords()
		{
			SetNames();
			SetFields();
		}
		
		public CCxBaseRecords(COCBaseDatabase database) : this()
		{
			m_database = database;
		}
		
		public void SetDatabase(COCBaseDatabase database)
		{
			m_database = database;
		}
		
		public virtual CCxBaseRecords Dispose()
		{
			Clear();
			return null;
		}
		
		/// <summary>
		/// True when the table can be read: a database is assigned and open.
		/// </summary>
		public bool Open()
		{
			if ((Database == null)) {
				return false;
			}
			if ((Database.IsConnected == false)) {
				FireError("Open", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_OPEN_CLOSED, TableName), null);
				return false;
			}
			// Rebuilds the names and the field buffer, so a field list that changed after
			// construction is picked up.
			SetNames();
			SetFields();
			return true;
		}
		
		/// <summary>
		/// Adds the rows of GetSQLSelect to the list.
		/// </summary>
		public virtual bool Fill()
		{
			return Fill(GetSQLSelect(), null, false, null);
		}
		
		/// <summary>
		/// Adds the row with the given AutoId to the list.
		/// </summary>
		public bool Fill(long lAutoId)
		{
			COCRecordFields dbParameters = new COCRecordFields();
			dbParameters.Add(new COCRecordField("AutoId", lAutoId));
			return Fill("SELECT * FROM " + TableName + " WHERE AutoId = @AutoId", dbParameters, false, null);
		}
		
		/// <summary>
		/// Reads the rows of strSQL. With a list the records go into it instead of this collection,
		/// and with bFindLoaded a record this collection already holds is given in place of the
		/// row read.
		/// </summary>
		public bool Fill(string strSQL, bool bFindLoaded, System.Collections.Generic.List<CCxBaseRecord> aRecords)
		{
			return Fill(strSQL, null, bFindLoaded, aRecords);
		}
		
		/// <summary>
		/// Maps every buffer field to a reader column by case-insensitive name, taking the first
		/// match, before any row is read. A field missing from the result set reports an error and
		/// gives false. A failure of GetNewRecord or Exchange later stops the read with false, and
		/// rows already added stay added.
		/// </summary>
		protected bool Fill(string strSQL, COCRecordFields dbParameters, bool bFindLoaded, System.Collections.Generic.List<CCxBaseRecord> aRecords)
		{
			CCxBaseRecord baseRecord;
			int[] aOrdinals;
			int i;
			int j;
			if ((Database == null)) {
				return false;
			}
			if ((Database.IsConnected == false)) {
				FireError("Fill", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_FILL_CLOSED, TableName), null);
				return false;
			}
			// Null or empty SQL gives false without an error report.
			if (((strSQL == null) || (strSQL.Length == 0))) {
				return false;
			}
			try {
				using (System.Data.Common.DbCommand dbCommand = Database.CreateCommand(strSQL, dbParameters)) {
					using (System.Data.Common.DbDataReader dbReader = dbCommand.ExecuteReader()) {
						aOrdinals = new int[m_dbFields.Count];
						for (i = 0; (i < m_dbFields.Count); i++) {
							aOrdinals[i] = -1;
							for (j = 0; (j < dbReader.FieldCount); j++) {
								if ((string.Compare(dbReader.GetName(j), m_dbFields[i].Name, true) == 0)) {
									aOrdinals[i] = j;
									break;
								}
							}
							if ((aOrdinals[i] < 0)) {
								FireError("Fill", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_FILL_NO_FIELD, TableName, m_dbFields[i].Name), null);
								return false;
							}
						}
						while (dbReader.Read()) {
							for (i = 0; (i < m_dbFields.Count); i++) {
								// Reads by the mapped ordinal; extra columns in the result set are
								// ignored.
								m_dbFields[i].Value = COCSafeDbReader.GetValue(dbReader, aOrdinals[i]);
							}
							if (((baseRecord = GetNewRecord()) == null)) {
								return false;
							}
							// A record that GetNewRecord already tied to a collection keeps it.
							if ((baseRecord.Collection == null)) {
								baseRecord.Collection = this;
							}
							if ((Exchange(baseRecord, false) == false)) {
								return false;
							}
							// Without a target list the record goes into this collection, and
							// bFindLoaded has no effect.
							if ((aRecords == null)) {
								AddList(baseRecord);
								continue;
							}
							// Matches by GetKeyId text, and the loaded object replaces the one
							// just read. Example: with records 5 and 7 loaded, a row with id 7
							// hands the loaded object to aRecords, while a row with id 9 is passed
							// on as read.
							if ((bFindLoaded == true)) {
								foreach (CCxBaseRecord loadedRecord in m_aList) {
									if ((loadedRecord.GetKeyId() == baseRecord.GetKeyId())) {
										baseRecord = loadedRecord;
										break;
									}
								}
							}
							aRecords.Add(baseRecord);
						}
					}
				}
				return true;
			}
			catch (System.Exception e) {
				// Any exception, including one from GetNewRecord or Exchange, is reported with the
				// SQL text and gives false.
				FireError("Fill", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_FILL_EX, TableName, strSQL), e, null);
			}
			return false;
		}
		
		/// <summary>
		/// Deletes the rows of GetSQLFlush from the table and empties the list.
		/// </summary>
		public bool Flush()
		{
			string strSQL = GetSQLFlush();
			bool bSuccess = true;
			// With no database, or an empty GetSQLFlush as in the base, nothing runs and true is
			// returned.
			if (((Database != null) && (strSQL != null) && (strSQL.Length > 0))) {
				try {
					bSuccess = Database.Execute(strSQL);
				}
				catch (System.Exception e) {
					FireError("Flush", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_FLUSH_EX, TableName, strSQL), e, null);
					bSuccess = false;
				}
			}
			// The list is cleared in every case, even after a failed or throwing delete.
			Clear();
			return bSuccess;
		}
		
		/// <summary>
		/// Puts the record in the list; the subclasses write it to the table first.
		/// </summary>
		public virtual CCxBaseRecord Add(CCxBaseRecord baseRecord)
		{
			if ((baseRecord == null)) {
				return null;
			}
			AddList(baseRecord);
			return baseRecord;
		}
		
		/// <summary>
		/// Writes the record with GetSQLUpdate; a statement with @ parameters takes them from the
		/// fields that Exchange sets from the record.
		/// </summary>
		public virtual bool Update(CCxBaseRecord baseRecord)
		{
			string strSQL = "";
			if (((baseRecord == null) || (Database == null))) {
				return false;
			}
			try {
				strSQL = GetSQLUpdate(baseRecord);
				// The buffer is used only when the SQL has parameters and Exchange fills it; if
				// Exchange gives false, the statement runs without parameters.
				if ((strSQL.IndexOf('@') >= 0) && (Exchange(baseRecord, true) == true)) {
					return Database.Execute(strSQL, m_dbFields);
				}
				return Database.Execute(strSQL);
			}
			catch (System.Exception e) {
				FireError("Update", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_UPDATE_EX, TableName, strSQL), e, GetErrorItems(baseRecord));
			}
			return false;
		}
		
		/// <summary>
		/// Deletes the record's row (by AutoId) and takes it out of the list.
		/// </summary>
		public virtual bool Delete(CCxBaseRecord baseRecord)
		{
			COCRecordFields dbKey = new COCRecordFields();
			if (((baseRecord == null) || (Database == null))) {
				return false;
			}
			try {
				// A key that does not parse as a number, such as a base record's empty key, throws
				// and is reported as an exception.
				dbKey.Add(new COCRecordField("AutoId", System.Convert.ToInt64(baseRecord.GetKeyId())));
				if ((Database.Execute("DELETE FROM " + TableName + " WHERE AutoId = @AutoId", dbKey) == true)) {
					// The record leaves the list only after the row is deleted; a failed execute
					// leaves both in place and reports.
					RemoveList(baseRecord);
					return true;
				}
				FireError("Delete", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_DELETE_FAILED, TableName, baseRecord.GetKeyId()), GetErrorItems(baseRecord));
			}
			catch (System.Exception e) {
				FireError("Delete", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_DELETE_EX, TableName, baseRecord.GetKeyId()), e, GetErrorItems(baseRecord));
			}
			return false;
		}
		
		/// <summary>
		/// Adds the record to the table with the values that Exchange puts in the fields, as
		/// parameters of GetSQLInsert, and then to the list with the auto id it was given.
		/// </summary>
		protected CCxBaseRecord Insert(CCxBaseRecord baseRecord)
		{
			string strSQL = "";
			if (((baseRecord == null) || (Database == null) || (Database.IsConnected == false))) {
				return null;
			}
			try {
				strSQL = GetSQLInsert(baseRecord);
				// Exchange must succeed and the execute must report success before
				// Database.GetAutoNumber is read into the record.
				if (((Exchange(baseRecord, true) == true) && (Database.Execute(strSQL, m_dbFields) == true))) {
					// The cast means a record that is not a CCxCaseRecord throws and is reported.
					// An auto id of 0 keeps the record out of the list and gives null, though the
					// row was already written.
					if (((((CCxCaseRecord)(baseRecord)).AutoId = Database.GetAutoNumber()) != 0)) {
						baseRecord.Collection = this;
						AddList(baseRecord);
						return baseRecord;
					}
					FireError("Insert", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_INSERT_INVALID_AUTO_ID, TableName), GetErrorItems(baseRecord));
				}
			}
			catch (System.Exception e) {
				FireError("Insert", ErrFormatter.Message(COCBaseDatabase.EF_RECORDS_INSERT_EX, TableName, strSQL), e, GetErrorItems(baseRecord));
			}
			return null;
		}
		
		/// <summary>
		/// These three change only the in-memory list, with no SQL, and bypass any override of Add.
		/// </summary>
		public void AddList(CCxBaseRecord baseRecord)
		{
			base.Add(baseRecord);
		}
		
		public void InsertList(int iIndex, CCxBaseRecord baseRecord)
		{
			base.Insert(iIndex, baseRecord);
		}
		
		public void RemoveList(CCxBaseRecord baseRecord)
		{
			base.Remove(baseRecord);
		}
		
		/// <summary>
		/// Doubles single quotes for literal SQL: it's becomes it''s, and null becomes an empty
		/// string.
		/// </summary>
		public string SQLEncode(string strValue)
		{
			return ((strValue != null) ? strValue.Replace("'", "''") : "");
		}
		
		/// <summary>
		/// INSERT of every field but the AutoId, the values as parameters named after the fields.
		/// </summary>
		public virtual string GetSQLInsert(CCxBaseRecord baseRecord)
		{
			// Index 0 is left out, since Insert takes the key from GetAutoNumber. Example: names
			// AutoId, Name, Flags give INSERT INTO T(Name,Flags) VALUES(@Name,@Flags).
			string[] aNames = GetFieldNames();
			string strSQL = "INSERT INTO " + TableName + "(" + string.Join(",", aNames, 1, (aNames.Length - 1)) + ")";
			return strSQL + " VALUES(@" + string.Join(",@", aNames, 1, (aNames.Length - 1)) + ")";
		}
		
		/// <summary>
		/// UPDATE of every field but the AutoId, which picks the row; values as parameters.
		/// </summary>
		public virtual string GetSQLUpdate(CCxBaseRecord baseRecord)
		{
			// Example: names AutoId, Name, Flags give UPDATE T SET Name = @Name,Flags = @Flags
			// WHERE AutoId = @AutoId; with no comma after the last field.
			string[] aNames = GetFieldNames();
			string strSQL = "UPDATE " + TableName + " SET ";
			int i;
			for (i = 1; (i < aNames.Length); i++) {
				strSQL += aNames[i] + " = @" + aNames[i] + ((i < (aNames.Length - 1)) ? "," : "");
			}
			return strSQL + " WHERE " + aNames[0] + " = @" + aNames[0] + ";";
		}
		
		/// <summary>
		/// Whole table, in whatever order the database returns the rows.
		/// </summary>
		public virtual string GetSQLSelect()
		{
			return "SELECT * FROM " + m_strTableName + ";";
		}
		
		public virtual string GetSQLFlush()
		{
			return "";
		}
		
		/// <summary>
		/// Index 0 must be the key column: GetSQLInsert skips it and GetSQLUpdate puts it in the
		/// WHERE clause.
		/// </summary>
		protected virtual string[] GetFieldNames()
		{
			return new string[] {"AutoId"};
		}
		
		/// <summary>
		/// Called by Fill once per row, before Exchange.
		/// </summary>
		protected virtual CCxBaseRecord GetNewRecord()
		{
			return new CCxBaseRecord(this);
		}
		
		/// <summary>
		/// bSetFields true copies the record into m_dbFields for Update and Insert, and false
		/// copies the buffer into the record for Fill. The base gives false, so Fill stops at the
		/// first row and Insert writes nothing.
		/// </summary>
		protected virtual bool Exchange(CCxBaseRecord baseRecord, bool bSetFields)
		{
			return false;
		}
		
		/// <summary>
		/// Hook run just before SetFields, from the constructor and from Open.
		/// </summary>
		protected virtual void SetNames()
		{
		}
		
		/// <summary>
		/// One field for each name of GetFieldNames, in that order.
		/// </summary>
		protected virtual void SetFields()
		{
			string[] aNames = GetFieldNames();
			m_dbFields = new COCRecordFields();
			for (int i = 0; (i < aNames.Length); i++) {
				// Index records each field's position, the same order Fill uses for its ordinal
				// map.
				m_dbFields.Add(new COCRecordField(aNames[i])).Index = i;
			}
		}
		
		/// <summary>
		/// Context for error reports: the table name, plus the record's key when a record is given.
		/// </summary>
		protected RENLAREL.OblaRo.CSLib.COCSysEventObjects GetErrorItems(CCxBaseRecord baseRecord)
		{
			RENLAREL.OblaRo.CSLib.COCSysEventObjects aItems = new RENLAREL.OblaRo.CSLib.COCSysEventObjects();
			aItems.Add(new RENLAREL.OblaRo.CSLib.COCSysEventObject("Table", TableName));
			if ((baseRecord != null)) {
				aItems.Add(new RENLAREL.OblaRo.CSLib.COCSysEventObject("Record", baseRecord.GetKeyId()));
			}
			return aItems;
		}
		
		/// <summary>
		/// Reports through the database, or through this collection's trigger when it has none.
		/// </summary>
		protected void FireError(string strMethod, string strMessage, System.Exception Ex, RENLAREL.OblaRo.CSLib.COCSysEventObjects aItems)
		{
			RENLAREL.OblaRo.CSLib.COCSysEventArgs Args;
			// Source is the runtime type name plus the method, so a subclass reports under its own
			// class name.
			string strSource = GetType().Name + "." + strMethod;
			if ((Ex != null)) {
				Args = new RENLAREL.OblaRo.CSLib.COCSysEventArgs(m_sysEventTrigger.Name, strSource, strMessage, Ex, aItems);
			}
			else {
				Args = new RENLAREL.OblaRo.CSLib.COCSysEventArgs(m_sysEventTrigger.Name, strSource, strMessage, aItems);
			}
			if ((Database != null)) {
				Database.FireError(Args);
			}
			else {
				m_sysEventTrigger.FireError(this, Args);
			}
		}
		
		protected void FireError(string strMethod, string strMessage, RENLAREL.OblaRo.CSLib.COCSysEventObjects aItems)
		{
			FireError(strMethod, strMessage, null, aItems);
		}
		
		public COCBaseDatabase Database {
			get {
				return m_database;
			}
		}
		
		public RENLAREL.OblaRo.CSLib.COCMessageFormatter ErrFormatter {
			get {
				// Without a database a new formatter is made on every read.
				return ((m_database != null) ? m_database.ErrFormatter : new RENLAREL.OblaRo.CSLib.COCMessageFormatter());
			}
		}
		
		public string TableName {
			get {
				return m_strTableName;
			}
		}
		
		/// <summary>
		/// Stored for callers; nothing in this collection reads it.
		/// </summary>
		public object Owner1 {
			get {
				return m_owner1;
			}
			set {
				m_owner1 = value;
			}
		}
	}
}
