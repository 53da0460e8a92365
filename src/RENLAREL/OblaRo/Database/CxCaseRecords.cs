/*
 * Keeps database-backed collections of case records and the case properties table. Add stamps the
 * record's creator and modifier, asks the subclass for an insert statement, runs it, and reads
 * back the database's auto number. Only after that does it put the record in the local list.
 * Update stamps the modifier, hands the write to the base class and clears the Modified flag.
 * CCxCaseProperties supplies the table name, the field order, the SQL text and the copy between
 * recordset fields and record properties. All of these depend on the eFields declaration order.
 */
using System;
using System.Data.Common;

namespace RENLAREL.OblaRo.Database
{
    public class CCxCaseRecords : CCxBaseRecords
    {
        /// <summary>
        /// Text returned by ToString when it is neither null nor empty; otherwise the base text is
        /// used.
        /// </summary>
        protected string m_strDisplayText = "";
        
        /// <summary>
        /// No database is passed in here, so Add returns null for as long as Database is null.
        /// </summary>
        public CCxCaseRecords()
        {
        } //constructor

        public CCxCaseRecords(COCCaseDatabase caseDatabase) :
            base(caseDatabase)
        {
        } //constructor
        
        /// <summary>
        /// The Database property setter also goes through this virtual method, so an override sees
        /// every assignment.
        /// </summary>
        public virtual void SetDatabase (COCCaseDatabase caseDatabase)
        { 
        //Set the class database property

            base.SetDatabase (caseDatabase);
        } //SetDatabase

        /// <summary>
        /// Each step must succeed before the next runs: guards, creation stamps, insert, auto
        /// number, local add. The record must be a CCxCaseRecord, because a failed cast during
        /// stamping is reported and null is returned.
        /// </summary>
        public override CCxBaseRecord Add (CCxBaseRecord baseRecord)
        {
        //Add a record to the database and the local collection

            string  strSQL = "";                    //SQL statement

            // These three guards return null without firing any error.
            if (baseRecord == null)
                return null;
            if (Database == null)
                return null;
            if (!Database.IsConnected)
                return null;
        //Set the creation attributes

            try
            {
                ((CCxCaseRecord) baseRecord).CreatedBy = Database.GetUserId();
                ((CCxCaseRecord) baseRecord).CreatedOn = DateTime.Now;
                ((CCxCaseRecord) baseRecord).ModifiedBy = ((CCxCaseRecord) baseRecord).CreatedBy;
                ((CCxCaseRecord) baseRecord).ModifiedOn = ((CCxCaseRecord) baseRecord).CreatedOn;
            } //try
            catch (Exception e)
            {
                // Modified fields copy the creation fields, so a new record starts with created
                // and modified values that are equal.
                FireError ("Add", ErrFormatter.Message(68, TableName, " "), e, GetErrorItems(baseRecord));
                return null;
            } //catch
        //Do it

            try
            {
            //Get the insert statement and execute it

                strSQL = GetSQLInsert(baseRecord);
                // If Execute returns false, nothing is reported here and the method falls through
                // to return null.
                if (Database.Execute (strSQL))
                {
                //Get the auto id created by database

                    ((CCxCaseRecord) baseRecord).AutoId = Database.GetAutoNumber();
                    // An AutoId of zero means no id came back; the failure is reported with the
                    // SQL text and the record is kept out of the local collection.
                    if (((CCxCaseRecord) baseRecord).AutoId != 0)
                    {
                    //Add it to the local collection

                        baseRecord.Collection = this;
                        // Collection is set before the base add so the stored record already
                        // points back to this collection.
                        base.Add(baseRecord);
                        return baseRecord;
                    } //if it added
                    else
                        FireError ("Add", ErrFormatter.Message(71, TableName, strSQL), GetErrorItems(baseRecord));
                } // if executed
            } //try
            catch (DbException e)
            {
                // OLE DB and other exceptions are reported the same way, with the SQL text that
                // was attempted.
                FireError ("Add", ErrFormatter.Message(70, TableName, strSQL), e, GetErrorItems(baseRecord));
            } //catch 
            catch (Exception e)
            {
                FireError ("Add", ErrFormatter.Message(70, TableName, strSQL), e, GetErrorItems(baseRecord));
            } //general catch

            return null;
        } //Add

        /// <summary>
        /// Unlike Add, there are no null or connection checks. The stamps are set before
        /// base.Update runs. If the base update fails, the stamps stay on the record and Modified
        /// is not cleared.
        /// </summary>
        public override bool Update(CCxBaseRecord baseRecord)
        {

            ((CCxCaseRecord) baseRecord).ModifiedBy = Database.GetUserId();
            ((CCxCaseRecord) baseRecord).ModifiedOn = DateTime.Now;
            if (base.Update(baseRecord) == false)
                return false;

        // clear the modified flag:

            ((CCxCaseRecord)baseRecord).Modified = false;
            return true;
        } //Update

        /// <summary>
        /// Makes every BarcodeId equal its DisplayOrder and writes each change through Update. For
        /// example, a record with BarcodeId 7 and DisplayOrder 3 is set to 3; if Update then fails
        /// it goes back to 7. The method returns true if any record, or any child collection when
        /// recursing, was updated.
        /// </summary>
        public virtual bool Synchronize (bool bRecurse)
        {
            bool bUpdated = false;
            long lOldId = 0;

            foreach (CCxCaseRecord record in this)
            {										
            // Synchronize any child collections:

                if (record.BarcodeId != record.DisplayOrder)
                {
                    lOldId = record.BarcodeId;
                    record.BarcodeId = record.DisplayOrder;
                    if (Update (record))
                        bUpdated = true;
                    else
                        record.BarcodeId = lOldId;
                } //if needs updating
                
                // Children are visited only when bRecurse is true, and every record is still
                // checked whether or not an earlier update failed.
                if (bRecurse && record.GetCxChildren() != null)
                    if (record.GetCxChildren().Synchronize (true))
                        bUpdated = true;

            } //get next case record
            return bUpdated;
        } //Synchronize

        public override string ToString()
        {
            if (m_strDisplayText != null && 
                m_strDisplayText.Length > 0)
                return m_strDisplayText;

            return base.ToString();
        } //end ToString()

        public virtual CCxCaseRecord Find (long lId)
        {
            return Find (lId, false);
        } //Find

        /// <summary>
        /// Linear search over m_aList that returns the first match. With duplicate barcodes, the
        /// earliest in list order wins. Returns null when the list is null or nothing matches.
        /// </summary>
        public virtual CCxCaseRecord Find (long lId, bool bBarcode)
        {
            //find the item with the given Id

            if (m_aList != null)
            {
                foreach (CCxCaseRecord item in m_aList)
                {
                    if (bBarcode)
                    {
                        if (item.BarcodeId == lId)
                            return item;
                    } //if searchin barcode
                    else
                    {
                        if (item.AutoId == lId)
                            return item;
                    } //else using autoid
                } //foreach
            } //if the list is alive
            return (CCxCaseRecord) null;
        } //Find

        public CCxCaseRecord this[int index]
        {
            get
            {
                return GetAt (index);
            } //end get accessor
        } //end Item property

        /// <summary>
        /// The as-cast yields null, not an exception, for an item that is not a CCxCaseRecord.
        /// </summary>
        public CCxCaseRecord GetAt(int index)
        {
            return base.GetAt(index) as CCxCaseRecord;
        } //end GetAt

        public virtual int IndexOf(CCxCaseRecord value)
        {
            return base.IndexOf(value);
        } //end IndexOf

        /// <summary>
        /// Returns the largest BarcodeId plus one. For example, ids 2, 5 and 3 give 6. Because the
        /// search starts at 0, an empty collection gives 1 and negative ids are ignored.
        /// </summary>
        public virtual Int64 GetNextBarcodeId ()
        {
            Int64 lNextId = 0;

            foreach (CCxCaseRecord caseRecord in this)
            {
                if (caseRecord.BarcodeId > lNextId)
                    lNextId = caseRecord.BarcodeId;
            } //foreach
            return (lNextId + 1);
        } //GetNextBarcodeId

        /// <summary>
        /// Returns the largest DisplayOrder plus one, and never less than 1. For example, orders 1
        /// and 4 give 5, and an empty collection gives 1.
        /// </summary>
        public virtual Int64 GetNextDisplayOrder ()
        {
            Int64 lNextOrder = 1;

            foreach (CCxCaseRecord caseRecord in this)
            {
                if (lNextOrder <= caseRecord.DisplayOrder)
                {
                    lNextOrder = caseRecord.DisplayOrder + 1;
                } //if updating
            } //foreach

            return lNextOrder;
        } //GetNextDisplayOrder

        public COCCaseDatabase Database
        {
            // The base value is cast, so it must hold a COCCaseDatabase.
            get {return (COCCaseDatabase) base.Database;} //get
            set {SetDatabase (value);} //set
        } //Database property

        public string DisplayText
        {
            get {return m_strDisplayText;} //get
            set {m_strDisplayText = value;} //set
        } //DisplayText
    } //end class

    /// <summary>
    /// Concrete collection for the CaseProperties table, built on the case-record add, update and
    /// stamping logic.
    /// </summary>
    public class CCxCaseProperties: CCxCaseRecords
    {
        public const string TABLE_NAME = "CaseProperties";
        /// <summary>
        /// The declaration order matters. Exchange uses each value as an index into m_dbFields, and
        /// GetFieldNames returns the names in this order. Reordering or inserting members shifts
        /// every field mapping.
        /// </summary>
        public enum eFields
        {
            AutoId,
            ID,
            Version,
            Name,
            BriefName,
            CreatedBy,
            CreatedOn,
        } //eFields

        public CCxCaseProperties()
        {
        } //constructor

        public CCxCaseProperties(COCCaseDatabase caseDatabase) : 
            base(caseDatabase)
        {
        } //constructor

        /// <summary>
        /// Typed wrapper; a null result from the base Add stays null through the cast.
        /// </summary>
        public CCxCaseProperty Add (CCxCaseProperty cxCaseProp)
        {
            return (CCxCaseProperty) base.Add(cxCaseProp);
        } //end Add

        public new CCxCaseProperties Dispose ()
        {
            return (CCxCaseProperties) base.Dispose();
        } //end Dispose

        /// <summary>
        /// Declared with new, so a caller holding a CCxCaseRecords reference reaches the base Find,
        /// not this one.
        /// </summary>
        public new CCxCaseProperty Find (Int64 lAutoId, bool bBarcode)
        {
            return (CCxCaseProperty) base.Find (lAutoId, bBarcode);
        } //Find

        public new CCxCaseProperty Find (Int64 lAutoId)
        {
            return Find (lAutoId, false);
        } //Find

        public new CCxCaseProperty this[int iIndex]
        {
            get
            {
                return (CCxCaseProperty) base[iIndex];
            } //get accessor
        } //Item property

        public new CCxCaseProperty GetAt(int iIndex)
        {
            return (CCxCaseProperty) base.GetAt(iIndex);
        } //end GetAt

        /// <summary>
        /// AutoId is left out because the database assigns it, and Add reads it back through
        /// GetAutoNumber. Text fields pass through SQLEncode. CreatedBy and CreatedOn are written
        /// as quoted ToString text.
        /// </summary>
        public override string GetSQLInsert (CCxBaseRecord baseRecord)
        {
        //get the SQL to insert a record:

            CCxCaseProperty caseProp = (CCxCaseProperty) baseRecord;
            string strSQL = "INSERT INTO " + TableName + "(";
            strSQL += eFields.ID.ToString() + ",";
            strSQL += eFields.Version.ToString() + ",";
            strSQL += eFields.Name.ToString() + ",";
            strSQL += eFields.BriefName.ToString() + ",";
            strSQL += eFields.CreatedBy.ToString() + ",";
            strSQL += eFields.CreatedOn.ToString();

            strSQL += ")";
            strSQL += " VALUES(";
            strSQL += "'" + SQLEncode (caseProp.ID) + "',";
            strSQL += "'" + SQLEncode (caseProp.Version) + "',";
            strSQL += "'" + SQLEncode (caseProp.Name) + "',";
            strSQL += "'" + SQLEncode (caseProp.BriefName) + "',";
            strSQL += "'" + caseProp.CreatedBy.ToString() + "',";
            strSQL += "'" + caseProp.CreatedOn.ToString() + "'";

	        strSQL += ")";

            return strSQL;
        } //GetSQLInsert

        /// <summary>
        /// Rewrites every column except AutoId, which keys the row. For example, AutoId 12 ends the
        /// statement with " WHERE AutoId = 12;".
        /// </summary>
        public override string GetSQLUpdate (CCxBaseRecord baseRecord)
        {
        //get the SQL to update a record:

            CCxCaseProperty caseProp = (CCxCaseProperty) baseRecord;
            string strSQL = "UPDATE " + TableName + " SET ";

            strSQL += eFields.ID.ToString() + " = '" + SQLEncode (caseProp.ID) + "',";
            strSQL += eFields.Version.ToString() + " = '" + SQLEncode (caseProp.Version) + "',";
            strSQL += eFields.Name.ToString() + " = '" + SQLEncode (caseProp.Name) + "',";
            strSQL += eFields.BriefName.ToString() + " = '" + SQLEncode (caseProp.BriefName) + "',";
            strSQL += eFields.CreatedBy.ToString() + " = '" + caseProp.CreatedBy.ToString() + "',";
            strSQL += eFields.CreatedOn.ToString() + " = '" + caseProp.CreatedOn.ToString() + "'";

            strSQL += " WHERE AutoId = ";
	        strSQL += caseProp.AutoId.ToString();
	        strSQL += ";";

   	        return strSQL;
        } //GetSQLUpdate

        /// <summary>
        /// Enum.GetNames returns the names in value order, which matches the indices Exchange uses.
        /// </summary>
        protected override string[] GetFieldNames ()
        {
        //Return array of database field names

            return Enum.GetNames (typeof(eFields));
        } //GetFieldNames

        protected override CCxBaseRecord GetNewRecord()
        {
        //Return a new case property record:

            return new CCxCaseProperty();
        }  //GetNewRecord 

        /// <summary>
        /// When bSetFields is true, record values are copied into the recordset fields; when false,
        /// field values are copied into the record. If there are no fields, it returns false
        /// without firing an error.
        /// </summary>
        protected override bool Exchange (CCxBaseRecord baseRecord, bool bSetFields)
        {
        // Exchange a Collection record with the recordset

            CCxCaseProperty caseProp = (CCxCaseProperty) baseRecord;

            if (m_dbFields == null || m_dbFields.Count == 0)
                return (false);

            try
            {
                if (bSetFields)
                {
                //Set the database fields

                    m_dbFields[(int)eFields.AutoId].Value = caseProp.AutoId;
                    m_dbFields[(int)eFields.ID].Value = caseProp.ID;
                    m_dbFields[(int)eFields.Version].Value = caseProp.Version;
                    m_dbFields[(int)eFields.Name].Value = caseProp.Name;
                    m_dbFields[(int)eFields.BriefName].Value = caseProp.BriefName;
                    m_dbFields[(int)eFields.CreatedBy].Value = caseProp.CreatedBy;
                    m_dbFields[(int)eFields.CreatedOn].Value = caseProp.CreatedOn;
                } //if setting from record

                else
                {
                //get the database fields

                    caseProp.AutoId          = (int)m_dbFields[(int)eFields.AutoId].Value;
                    // Text fields are read with ToString. The numeric and date fields are cast
                    // directly, so a value of another type throws and is reported by the catch
                    // blocks below.
                    caseProp.ID              = m_dbFields[(int)eFields.ID].Value.ToString();
                    caseProp.Version         = m_dbFields[(int)eFields.Version].Value.ToString();
                    caseProp.Name            = m_dbFields[(int)eFields.Name].Value.ToString();
                    caseProp.BriefName       = m_dbFields[(int)eFields.BriefName].Value.ToString();
                    caseProp.CreatedBy       = (int)m_dbFields[(int)eFields.CreatedBy].Value;
                    caseProp.CreatedOn       = (DateTime)m_dbFields[(int)eFields.CreatedOn].Value;
                } //else setting local variables
                return (true);
            } //try
            catch (DbException e)
            {
                FireError ("Exchange", ErrFormatter.Message(69, TableName, bSetFields), e, GetErrorItems(baseRecord));
            } //catch 
            catch (Exception e)
            {
                FireError ("Exchange", ErrFormatter.Message(69, TableName, bSetFields), e, GetErrorItems(baseRecord));
            } //general catch
            // Reached only after an exception has been reported, so false here always follows a
            // FireError.
            return false;
        } //Exchange
    
        /// <summary>
        /// Supplies the table name for this collection.
        /// </summary>
        protected override void SetNames ()
        {
        //Set the table name of the record object

            m_strTableName = TABLE_NAME;
        } //end SetNames

    	/// <summary>
    	/// Sets a field to its default value. Numeric fields get 0, text fields get an empty string
    	/// and CreatedOn gets the current time. BriefName falls to the default case and is left
    	/// unchanged.
    	/// </summary>
    	private void SetValue(eFields eField, COCRecordField ocField)
    	{
    		//Set the value of the given record to the specified default

    		switch (eField)
    		{
                case eFields.AutoId :
    			case eFields.CreatedBy:
    				ocField.Value = 0;
    				break;

                case eFields.ID:
    			case eFields.Version:
                case eFields.Name:
    				ocField.Value = "";
    				break;

    			case eFields.CreatedOn:														
    				ocField.Value = DateTime.Now;
    				break;

                default :
                    break;
    		} //end switch
    	} //SetValue
    } // end CCxCaseProperties
}
