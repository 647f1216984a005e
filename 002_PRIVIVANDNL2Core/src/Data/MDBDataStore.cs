// Jet (.mdb) does not exist under Mono: this store reads the same tables from SQLite through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data;

using Mono.Data.Sqlite;

namespace PRIVIVAN.DNL2.Core.Data
{
	public class MDBDataStore : IDataStore
	{
		#region Data members.

		private SqliteConnection _connection;
		#endregion

		#region Public properties.

		public string ConnectionString { get; set; }
		public bool IsConnected { get { return _connection != null && _connection.State == ConnectionState.Open; } }
		#endregion

		#region Public methods.

		public List<object[]> Query(string sql)
		{
			List<object[]> rows = new List<object[]>();
			// The reader is closed before returning; the connection stays open for the next call.
			using (IDataReader reader = Command(sql).ExecuteReader())
			{
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					reader.GetValues(row);
					rows.Add(row);
				}
			}
			return rows;
		}

		public List<IDictionary<string, object>> QueryByName(string sql, bool caseSensitive)
		{
			List<IDictionary<string, object>> rows = new List<IDictionary<string, object>>();
			using (IDataReader reader = Command(sql).ExecuteReader())
			{
				while (reader.Read())
				{
					// Column names are the keys; with caseSensitive false, "ID" and "Id" find the
					// same value.
					Dictionary<string, object> row = new Dictionary<string, object>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
					for (int i = 0; i < reader.FieldCount; i++)
						row[reader.GetName(i)] = reader.GetValue(i);
					rows.Add(row);
				}
			}
			return rows;
		}

		/// <summary>
		/// SQLite takes no table name before a column in SET, so "Table." is dropped from the set clause.
		/// </summary>
		public int Update(string table, string setClause, string whereClause)
		{
			// For table Flash, "Flash.State = 1" becomes "State = 1".
			return Command("update " + table + " set " + setClause.Replace(table + ".", "") + " where " + whereClause).ExecuteNonQuery();
		}

		public void CloseConnection()
		{
			if (_connection != null)
				_connection.Close();
			_connection = null;
		}
		#endregion

		#region Private methods.

		private SqliteCommand Command(string sql)
		{
			// Opens on first use, and again after CloseConnection or a dropped connection, with
			// the current ConnectionString.
			if (!IsConnected)
			{
				_connection = new SqliteConnection(ConnectionString);
				_connection.Open();
			}
			return new SqliteCommand(sql, _connection);
		}
		#endregion
	}
}
