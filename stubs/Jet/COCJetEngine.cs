/*
 * Stand-in for the Jet/Access engine (System.Data.OleDb with the Microsoft.Jet.OLEDB.4.0 provider),
 * which these machines do not have. A case file (gartelix.mdb, _oc_schema.mdb) and a sync file
 * keep their names but are SQLite files, opened through Mono.Data.Sqlite. COCJetConnection takes
 * the Jet connection string (or a bare file name), opens the file it names and fails when the
 * file does not exist, as Jet does. Its commands hand the program's Access SQL to SQLite: the
 * Access functions the SQL calls (UCASE, LCASE) are registered, and an ORDER BY on the column
 * Index (a reserved word in SQLite) is bracketed. Brackets, quoted numbers and LIKE work as they
 * are in SQLite; values read back are converted to the Jet types by COCSafeDbReader.GetValue.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace RENLAREL.OblaRo.Database
{
	public sealed class COCJetConnection : DbConnection
	{
		private SqliteConnection	m_sqliteConnection	= null;
		private string				m_strConnection		= "";
		private string				m_strFileSpec		= "";

		static COCJetConnection()
		{
			SqliteFunction.RegisterFunction(typeof(COCJetUCase));
			SqliteFunction.RegisterFunction(typeof(COCJetLCase));
		}

		public COCJetConnection(string strConnection)
		{
			ConnectionString = strConnection;
		}

		/// <summary>The file named by "Data Source=" (or the whole string), with the platform's separators.</summary>
		public static string GetFileSpec(string strConnection)
		{
			string strFileSpec = strConnection;
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();

			if (strConnection.IndexOf('=') >= 0)
			{
				builder.ConnectionString = strConnection;
				strFileSpec = builder.ContainsKey("Data Source") ? builder["Data Source"].ToString() : "";
			}
			return strFileSpec.Replace('\\', Path.DirectorySeparatorChar);
		}

		/// <summary>The statement as SQLite reads it.</summary>
		public static string ToSQLite(string strSQL)
		{
			if (strSQL == null) return strSQL;
			return Regex.Replace(strSQL, @"\b(ORDER\s+BY\s+)Index\b", "$1[Index]", RegexOptions.IgnoreCase);
		}

		public override void Open()
		{
			if (File.Exists(m_strFileSpec) == false)
				throw new SqliteException("Unable to open the database file: " + m_strFileSpec);
			m_sqliteConnection.Open();
		}

		public override void Close()
		{
			m_sqliteConnection.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_sqliteConnection.Dispose();
			base.Dispose(disposing);
		}

		protected override DbCommand CreateDbCommand()
		{
			return new COCJetCommand(m_sqliteConnection.CreateCommand(), this);
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return m_sqliteConnection.BeginTransaction(isolationLevel);
		}

		public override void ChangeDatabase(string strDatabase)
		{
			m_sqliteConnection.ChangeDatabase(strDatabase);
		}

		public override string ConnectionString
		{
			get { return m_strConnection; }
			set
			{
				m_strConnection = value;
				m_strFileSpec = GetFileSpec(value);
				if (m_sqliteConnection != null) m_sqliteConnection.Dispose();
				m_sqliteConnection = new SqliteConnection("Data Source=" + m_strFileSpec);
			}
		}

		public override string Database
		{
			get { return m_sqliteConnection.Database; }
		}

		public override string DataSource
		{
			get { return m_strFileSpec; }
		}

		public override string ServerVersion
		{
			get { return m_sqliteConnection.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return m_sqliteConnection.State; }
		}
	}

	public sealed class COCJetCommand : DbCommand
	{
		private SqliteCommand		m_sqliteCommand	= null;
		private COCJetConnection	m_connection	= null;
		private string				m_strSQL		= "";

		public COCJetCommand(SqliteCommand sqliteCommand, COCJetConnection connection)
		{
			m_sqliteCommand = sqliteCommand;
			m_connection = connection;
		}

		private SqliteCommand Prepared()
		{
			m_sqliteCommand.CommandText = COCJetConnection.ToSQLite(m_strSQL);
			return m_sqliteCommand;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return Prepared().ExecuteReader(behavior);
		}

		public override int ExecuteNonQuery()
		{
			return Prepared().ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			return Prepared().ExecuteScalar();
		}

		public override void Prepare()
		{
			Prepared().Prepare();
		}

		public override void Cancel()
		{
			m_sqliteCommand.Cancel();
		}

		protected override DbParameter CreateDbParameter()
		{
			return m_sqliteCommand.CreateParameter();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) m_sqliteCommand.Dispose();
			base.Dispose(disposing);
		}

		public override string CommandText
		{
			get { return m_strSQL; }
			set { m_strSQL = (value != null) ? value : ""; }
		}

		public override int CommandTimeout
		{
			get { return m_sqliteCommand.CommandTimeout; }
			set { m_sqliteCommand.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return m_sqliteCommand.CommandType; }
			set { m_sqliteCommand.CommandType = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return m_connection; }
			set { m_connection = (COCJetConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return m_sqliteCommand.Parameters; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return m_sqliteCommand.Transaction; }
			set { m_sqliteCommand.Transaction = (SqliteTransaction)value; }
		}

		public override bool DesignTimeVisible
		{
			get { return false; }
			set { }
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get { return m_sqliteCommand.UpdatedRowSource; }
			set { m_sqliteCommand.UpdatedRowSource = value; }
		}
	}

	/// <summary>Fills a DataSet through a stand-in command.</summary>
	public sealed class COCJetDataAdapter : DbDataAdapter
	{
		public COCJetDataAdapter(string strSQL, DbConnection connection)
		{
			SelectCommand = connection.CreateCommand();
			SelectCommand.CommandText = strSQL;
		}
	}

	/// <summary>Access UCASE(text).</summary>
	[SqliteFunction(Name = "UCASE", Arguments = 1, FuncType = FunctionType.Scalar)]
	public sealed class COCJetUCase : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			return (args[0] == null || args[0] is DBNull) ? args[0] : args[0].ToString().ToUpper();
		}
	}

	/// <summary>Access LCASE(text).</summary>
	[SqliteFunction(Name = "LCASE", Arguments = 1, FuncType = FunctionType.Scalar)]
	public sealed class COCJetLCase : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			return (args[0] == null || args[0] is DBNull) ? args[0] : args[0].ToString().ToLower();
		}
	}
}
