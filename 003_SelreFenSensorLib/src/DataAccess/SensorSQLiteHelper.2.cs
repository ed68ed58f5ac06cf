using System;
using System.Data;
using System.Data.SQLite;
using SelreFen.Data.SQLite;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.DataAccess
{
    /// <summary>
    /// Static helper that binds the shared SQLite connection to the sensor database file; every
    /// table method here goes through its Connection.
    /// </summary>
    public class SensorSQLiteHelper:SQLiteHelper
    {
        /// <summary>
        /// Must run before any other call, because Path and the open connection are shared static
        /// state.
        /// </summary>
        internal static void InitializeSensorSQLiteHelper(string filePath)
        {
            Path = filePath;
            Open(true);
        }

        internal static int GetSearchCount(SearchCondition condition, string tableName)
        {
            // Fetches only a few columns because the rows are just counted; the count is taken
            // client-side from the returned table.
            string commandText = SensorCommandText.GetSearchCommand(tableName, "id, name, sn, type , isReadOnly", condition);
            DataSet ds = Search(commandText);
            return ds.Tables[0].Rows.Count;
        }

        internal static int GetTypeCount(SensorType type, string tableName)
        {
            // The type is written into the SQL as its integer enum value, matching how it is
            // stored.
            string commandText = string.Format("SELECT COUNT(*) FROM {0} WHERE type = {1}", tableName, (int)type);

            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(SensorSQLiteHelper.Connection, commandText));
        }
        internal static int GetTypeCount(SensorType type, bool isReadOnly, string tableName)
        {
            // The flag is written as 1 or 0 to match the stored boolean column.
            string commandText = string.Format("SELECT COUNT(*) FROM {0} WHERE type = {1} and isReadOnly = {2}", tableName, (int)type,isReadOnly? 1 : 0);

            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(SensorSQLiteHelper.Connection, commandText));
        }

        internal static DataSet GetSearch(SearchCondition condition, string tableName)
        {
            string commandText = SensorCommandText.GetSearchCommand(tableName, "*", condition);
            return Search(commandText);
        }
    }
}
