using System.Collections.Generic;

namespace PRIVIVAN.DNL2.Core.Data
{
	/// <summary>
	/// A table store that ECUData and ToolData query. Rows come back in column order, NULL as
	/// DBNull.Value.
	/// </summary>
	public interface IDataStore
	{
		string ConnectionString { get; set; }
		bool IsConnected { get; }

		List<object[]> Query(string sql);
		List<IDictionary<string, object>> QueryByName(string sql, bool caseSensitive);
		int Update(string table, string setClause, string whereClause);
		void CloseConnection();
	}
}
