/*
 * Base of the case database: holds the connection to one database file, runs SQL statements on
 * it and reads back the auto number of the last added row. Errors go through the SysEventTrigger
 * with messages from ErrFormatter; FillFormatter adds this class's 20 messages (the database's and
 * the record collections') first, so a derived class's ids start at 20. The connection is opened
 * here and only here, through the engine's stand-in (COCJetConnection).
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;

using RENLAREL.OblaRo.CSLib;

namespace RENLAREL.OblaRo.Database
{
	public class COCBaseDatabase
	{
		///////////////////////////////////////////////////////////////////////////
		// Error Formatter Ids
		//
		public const int EF_BASEDB_OPEN_EX = 0;
		/// <summary>
		/// Each id is the position of its text in FillFormatter, counting from 0, so an id and its
		/// Add call must move together.
		/// </summary>
		public const int EF_BASEDB_OPEN_NOT_FOUND = 1;
		public const int EF_BASEDB_CLOSE_EX = 2;
		public const int EF_BASEDB_EXECUTE_NOT_CONNECTED = 3;
		public const int EF_BASEDB_SCHEMA_NOT_FOUND = 4;
		public const int EF_BASEDB_GET_AUTO_NUMBER_NOT_CONNECTED = 5;
		public const int EF_BASEDB_GET_AUTO_NUMBER_EX = 6;
		public const int EF_BASEDB_HAS_TABLE_NOT_CONNECTED = 7;
		public const int EF_BASEDB_HAS_TABLE_EX = 8;
		public const int EF_BASEDB_CREATE_SCHEMA_EX = 9;
		public const int EF_RECORDS_OPEN_CLOSED = 10;
		public const int EF_RECORDS_FILL_CLOSED = 11;
		public const int EF_RECORDS_FILL_EX = 12;
		public const int EF_RECORDS_FILL_NO_FIELD = 13;
		public const int EF_RECORDS_UPDATE_EX = 14;
		public const int EF_RECORDS_DELETE_EX = 15;
		public const int EF_RECORDS_DELETE_FAILED = 16;
		public const int EF_RECORDS_FLUSH_EX = 17;
		public const int EF_RECORDS_INSERT_EX = 18;
		public const int EF_RECORDS_INSERT_INVALID_AUTO_ID = 19;

		/// <summary>
		/// Looked up by this exact manifest name in the assembly that holds COCBaseDatabase.
		/// </summary>
		public const string SCHEMA_RESOURCE_NAME = "_oc_schema.sql";

		/// <summary>
		/// Null while closed; IsConnected also checks that its state is Open.
		/// </summary>
		protected DbConnection m_oleDbConnection = null;
		/// <summary>
		/// Kept after a close so that close errors can name the file; it is set even when the file
		/// is not found.
		/// </summary>
		protected string m_strFileSpec = "";
		/// <summary>
		/// Filled by the constructor through FillFormatter.
		/// </summary>
		protected COCMessageFormatter m_errFormatter = new COCMessageFormatter();
		protected COCSysEventTrigger m_sysEventTrigger = new COCSysEventTrigger();

		public COCBaseDatabase()
		{
			// This virtual call runs a derived override before the derived constructor body, so
			// the override can rely only on field initializers.
			FillFormatter();
		}

		///////////////////////////////////////////////////////////////////////////
		// Open()
		//
		public bool Open(string strFileSpec)
		{
			// Opens the database file through the engine's stand-in. An open connection is closed
			// first.
			CloseConnection();
			m_strFileSpec = strFileSpec;
			// A missing file is reported and no connection is made; the previous connection is
			// already closed.
			if(FindFile(strFileSpec) == false)
			{
				FireError(this, "Open", ErrFormatter.Message(EF_BASEDB_OPEN_NOT_FOUND, strFileSpec));
				return false;
			}
			try
			{
				m_oleDbConnection = new COCJetConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strFileSpec);
				m_oleDbConnection.Open();
				return true;
			}
			catch(Exception e)
			{
				FireError(this, "Open", ErrFormatter.Message(EF_BASEDB_OPEN_EX, strFileSpec), e);
				// A failed open disposes whatever was created, so IsConnected is false afterwards.
				CloseConnection();
			}
			return false;
		}

		///////////////////////////////////////////////////////////////////////////
		// Close()
		//
		public virtual void Close()
		{
			CloseConnection();
		}

		private void CloseConnection()
		{
			// Errors from closing are reported, not thrown, and the field is cleared in every
			// case, so a second call does nothing.
			try
			{
				if(m_oleDbConnection != null)
				{
					m_oleDbConnection.Close();
					m_oleDbConnection.Dispose();
				}
			}
			catch(Exception e)
			{
				FireError(this, "Close", ErrFormatter.Message(EF_BASEDB_CLOSE_EX, m_strFileSpec), e);
			}
			m_oleDbConnection = null;
		}

		///////////////////////////////////////////////////////////////////////////
		// Execute()
		//
		public bool Execute(string strSQL)
		{
			return Execute(strSQL, null);
		}

		/// <summary>
		/// Runs the statement; each field becomes the parameter @Name with the field's value. A
		/// statement the engine rejects throws its DbException, as Jet's does.
		/// </summary>
		public bool Execute(string strSQL, COCRecordFields dbFields)
		{
			// When not connected, the error goes out as an event, nothing runs and false is
			// returned.
			if(IsConnected == false)
			{
				FireError(this, "Execute", ErrFormatter.Message(EF_BASEDB_EXECUTE_NOT_CONNECTED, strSQL));
				return false;
			}
			// The command is disposed even when ExecuteNonQuery throws.
			using(DbCommand dbCommand = CreateCommand(strSQL, dbFields))
			{
				dbCommand.ExecuteNonQuery();
			}
			return true;
		}

		///////////////////////////////////////////////////////////////////////////
		// CreateCommand()
		//
		public DbCommand CreateCommand(string strSQL, COCRecordFields dbFields)
		{
			// The statement with each field bound to the parameter @Name.
			DbCommand dbCommand = m_oleDbConnection.CreateCommand();

			// Needs a connection already made, because the command comes from m_oleDbConnection;
			// Execute, HasTable and CCxScenes.Fill check IsConnected before calling.
			dbCommand.CommandText = strSQL;
			// A null field list gives a command with no parameters.
			if(dbFields != null)
			{
				foreach(COCRecordField dbField in dbFields)
				{
					DbParameter dbParameter = dbCommand.CreateParameter();
					// A field named L2Id becomes @L2Id, the name that the statements use.
					dbParameter.ParameterName = "@" + dbField.Name;
					// A null value becomes DBNull.Value, the form that ADO.NET parameters use for
					// SQL NULL.
					dbParameter.Value = (dbField.Value != null) ? dbField.Value : DBNull.Value;
					dbCommand.Parameters.Add(dbParameter);
				}
			}
			return dbCommand;
		}

		///////////////////////////////////////////////////////////////////////////
		// GetAutoNumber()
		//
		public long GetAutoNumber()
		{
			// The auto id of the last row added through this connection; 0 when there is none.
			if(IsConnected == false)
			{
				FireError(this, "GetAutoNumber", ErrFormatter.Message(EF_BASEDB_GET_AUTO_NUMBER_NOT_CONNECTED));
				// 0 stands for not connected and for a failure, the same value as when no row has
				// been added.
				return 0;
			}
			try
			{
				using(DbCommand dbCommand = m_oleDbConnection.CreateCommand())
				{
					// The id belongs to the connection, so it covers only rows added through
					// m_oleDbConnection.
					dbCommand.CommandText = "SELECT last_insert_rowid()";
					return Convert.ToInt64(dbCommand.ExecuteScalar());
				}
			}
			catch(Exception e)
			{
				FireError(this, "GetAutoNumber", ErrFormatter.Message(EF_BASEDB_GET_AUTO_NUMBER_EX), e);
			}
			return 0;
		}

		///////////////////////////////////////////////////////////////////////////
		// HasTable()
		//
		public bool HasTable(string strTable)
		{
			if(IsConnected == false)
			{
				FireError(this, "HasTable", ErrFormatter.Message(EF_BASEDB_HAS_TABLE_NOT_CONNECTED, strTable));
				return false;
			}
			try
			{
				COCRecordFields dbFields = new COCRecordFields();
				// The table name goes in as a parameter, and COLLATE NOCASE lets limits match a
				// table named Limits.
				dbFields.Add(new COCRecordField("Name", strTable));
				using(DbCommand dbCommand = CreateCommand(
					"SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @Name COLLATE NOCASE", dbFields))
				{
					// True when the catalog holds at least one table with that name.
					return Convert.ToInt64(dbCommand.ExecuteScalar()) > 0;
				}
			}
			catch(Exception e)
			{
				FireError(this, "HasTable", ErrFormatter.Message(EF_BASEDB_HAS_TABLE_EX, strTable), e);
			}
			return false;
		}

		///////////////////////////////////////////////////////////////////////////
		// FindFile()
		//
		public bool FindFile(string strFileSpec)
		{
			// A null or empty spec gives false without touching the disk.
			return (strFileSpec != null && strFileSpec.Length > 0 && File.Exists(strFileSpec));
		}

		///////////////////////////////////////////////////////////////////////////
		// CreateSchema()
		//
		public bool CreateSchema(string strFileSpec)
		{
			// Makes the empty schema database from the SQL text that ships with the program (the
			// embedded resource _oc_schema.sql).
			COCBaseDatabase schemaDatabase = new COCBaseDatabase();
			string strSQL = "";
			bool bCreated = false;

			try
			{
				using(Stream sqlStream = typeof(COCBaseDatabase).Assembly.GetManifestResourceStream(SCHEMA_RESOURCE_NAME))
				{
					// A missing resource is reported and no file is made.
					if(sqlStream == null)
					{
						FireError(this, "CreateSchema", ErrFormatter.Message(EF_BASEDB_SCHEMA_NOT_FOUND, SCHEMA_RESOURCE_NAME));
						return false;
					}
					using(StreamReader sqlReader = new StreamReader(sqlStream))
					{
						strSQL = sqlReader.ReadToEnd();
					}
				}
				// Creates the file, or cuts an existing one to zero bytes, so that the Open below
				// passes FindFile.
				File.WriteAllBytes(strFileSpec, new byte[0]);
				schemaDatabase.SysEventTrigger.ErrorEvent += new OCSysErrorHandler(OnSchemaError);
				if(schemaDatabase.Open(strFileSpec))
				{
					// The whole script runs as one Execute, and bCreated is true only when both
					// the open and this call succeed.
					bCreated = schemaDatabase.Execute(strSQL);
					schemaDatabase.Close();
				}
				if(bCreated == false)
				{
					// A failed build removes the file so that no empty database is left behind.
					File.Delete(strFileSpec);
				}
			}
			catch(Exception e)
			{
				FireError(this, "CreateSchema", ErrFormatter.Message(EF_BASEDB_CREATE_SCHEMA_EX, strFileSpec), e);
			}
			return bCreated;
		}

		private void OnSchemaError(object O, COCSysEventArgs Args)
		{
			// Passes the schema database's errors on through this instance's trigger.
			FireError(Args);
		}

		///////////////////////////////////////////////////////////////////////////
		// Events
		//
		public virtual void FireError(COCSysEventArgs Args)
		{
			m_sysEventTrigger.FireError(this, Args);
		}

		public void FireError(object O, string strMethod, string strMessage, Exception Ex)
		{
			// An O of type COCBaseDatabase with Open gives the source COCBaseDatabase.Open; a null
			// O gives just Open.
			string strSource = ((O != null) ? O.GetType().Name + "." : "") + strMethod;

			// The overload that carries an exception is used only when there is one.
			if(Ex != null)
				FireError(new COCSysEventArgs(m_sysEventTrigger.Name, strSource, strMessage, Ex));
			else
				FireError(new COCSysEventArgs(m_sysEventTrigger.Name, strSource, strMessage));
		}

		public void FireError(object O, string strMethod, string strMessage)
		{
			FireError(O, strMethod, strMessage, null);
		}

		public virtual void FireDiagnostic(COCSysEventArgs Args)
		{
			m_sysEventTrigger.FireDiagnostic(this, Args);
		}

		///////////////////////////////////////////////////////////////////////////
		// FillFormatter()
		//
		protected virtual void FillFormatter()
		{
			// Exactly 20 strings, in the order of the EF_ ids above: derived classes number theirs
			// from 20.
			if(m_errFormatter == null) return;
			// The first Add is id 0, and each later Add takes the next id.
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to open the database: file = %1");
			m_errFormatter.FormatStrings.Add(
				"Unable to open the database. The file could not be found: file = %1");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to close the database: file = %1");
			m_errFormatter.FormatStrings.Add(
				"Unable to execute the SQL statement. The database is not open: %1");
			m_errFormatter.FormatStrings.Add(
				"Unable to create the database schema. The program's SQL text %1 could not be found.");
			m_errFormatter.FormatStrings.Add(
				"Unable to retrieve the auto-identifier of the last record added. The database is not open.");
			m_errFormatter.FormatStrings.Add(
				"Exception when retrieving the auto-identifier of the last record added.");
			m_errFormatter.FormatStrings.Add(
				"Unable to search for the %1 table. The database is not open.");
			m_errFormatter.FormatStrings.Add(
				"Exception when searching the database for the %1 table.");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to create the database schema from the program's SQL text: file = %1");
			m_errFormatter.FormatStrings.Add(
				"Unable to open the %1 table. The database is not open.");
			m_errFormatter.FormatStrings.Add(
				"Unable to read the %1 table. The database is not open.");
			m_errFormatter.FormatStrings.Add(
				"Exception when reading the %1 table using SQL statement: %2");
			m_errFormatter.FormatStrings.Add(
				"Unable to read the %1 table. The %2 field could not be found.");
			m_errFormatter.FormatStrings.Add(
				"Exception when updating a record in the %1 table using SQL statement: %2");
			m_errFormatter.FormatStrings.Add(
				"Exception when deleting a record from the %1 table: AutoId = %2");
			m_errFormatter.FormatStrings.Add(
				"Unable to delete the record from the %1 table: AutoId = %2");
			m_errFormatter.FormatStrings.Add(
				"Exception when flushing the %1 table using SQL statement: %2");
			m_errFormatter.FormatStrings.Add(
				"Exception when attempting to add a record to the %1 table using SQL statement: %2");
			m_errFormatter.FormatStrings.Add(
				"Unable to retrieve valid auto-identifier after adding a record to the %1 table.");
		}

		///////////////////////////////////////////////////////////////////////////
		// Properties
		//
		public bool IsConnected
		{
			// True only when a connection exists and reports ConnectionState.Open.
			get { return (m_oleDbConnection != null && m_oleDbConnection.State == ConnectionState.Open); }
		}

		public COCMessageFormatter ErrFormatter
		{
			get { return m_errFormatter; }
		}

		public COCSysEventTrigger SysEventTrigger
		{
			get { return m_sysEventTrigger; }
		}
	}
}
