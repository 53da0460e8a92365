using System.Collections;
using System.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public delegate void OCCommandHandler(object O, COCCommandArgs Args);
	public delegate void OCSysDiagnosticHandler(object O, COCSysEventArgs Args);
	public delegate void OCSysErrorHandler(object O, COCSysEventArgs Args);
}

namespace RENLAREL.OblaRo.CSLib
{
	// Property objects that can be added to OCProperties care must implement these
	// callbacks, ::Compare is called sort the item into position, ::GetName allows objects to participate
	// in other generic services.  See also the OCCaseRecord interface ::FillPropertiesBag callback.
	public interface IOCComparable {int Compare(IOCComparable O, long lSortOn);}


	// ICxBaseRecord
    // Base interface for ICxCaseRecord
	public interface ICxBaseRecord {EOCDataTypes GetDataType();}



	// ICxCaseRecord - Interface used to access oblaro case data stored in case
	//   file(s). See also the IOCComparable interface to see how additional comparison
	//   methods are implemented.
	#region ICxCaseRecord Interface ..................................................
	public interface ICxCaseRecord : ICxBaseRecord
	{
		ICxCaseRecord GetParent();
		EOCMediaTypes GetParentMediaType();
		long GetParentId();

		long GetAutoId();
		string GetUniqueId();
		string GetMediaId();
		long GetFlags();
		long GetChildCount();
		long GetDisplayOrder();
		long GetBarcodeId();

		string GetText(EOCTextModes eTextMode);
		string GetBarcode();
		string GetName();
		string GetFileName();
		string GetFileSpec();
		EOCMediaTypes GetMediaType();
		EOCMediaLevels GetMediaLevel();

		System.DateTime GetCreatedOn();
		long GetCreatedBy();
		System.DateTime GetModifiedOn();
		long GetModifiedBy();
		double GetDuration();

		// ICaseRecord specific methods
		EOCRelationships GetRelationship(ICxCaseRecord IRecord);

		// Properties callbacks
		void FillPropertiesBag(COCProperties aProperties);
		bool SetProperty(COCSetPropArgs Args);

		// XML
		XmlNode GetXmlNode(XmlDocument xmlDocument, string strName);

        bool GetFlag(long lFlag);

	}
	#endregion                                                       

	// IOCListener - Interface to be implemented by any object that needs to observe
	//   when items are added to a tree.
	#region IOCListener Interface ....................................................
	public interface IOCListener
	{
		void OnAdded(COCObject parentObject, COCObjects childObjects);   // For use in COCMainTabs
		void OnDeleted(COCObjects parentObjects);           // For use in COCMainTabs
		void OnUpdated(COCObjects aObjects);              // For use in COCMainTabs
		void OnReordered(COCObject ocObject);      // For use in COCMainTabs
	}
	#endregion                                                       

	// IOCListViewCtrl - Interface used by list view controls to retrieve display names and icons
	#region IOCListViewCtrl Interface ................................................
	public interface IOCListViewCtrl
	{
		string[] GetColumnNames(int iDisplayMode);
		string[] GetValues(int iDisplayMode);
		int GetImageIndex(int iDisplayMode);
	}
	#endregion                                                       

	#region IOCPropGridCtrl Interface ...............................................
	public interface IOCPropGridCtrl
	{
		long	 GetId();
		string	 GetName();
		string	 GetValue();
		int		 Compare(IOCPropGridCtrl ICompare, long lSortOn);

		EOCPropGridEditors GetEditor();
		object	 GetTag();
		object	 GetCategory();
		bool	 SetValue(string strValue);
		ICollection GetDropListValues();

		bool GetVisible();
		void SetVisible(bool bVisibile);
	}
	#endregion                                                       
}
