/*
 * Counts the rows of one sensor type in a given sensor table with a COUNT(*) query on the shared
 * SensorSQLiteHelper.Connection; the second overload also filters on the read-only flag.
 */
using System;
using System.Data;
using System.Data.SQLite;
using SelreFen.Data.SQLite;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.DataAccess
{
    public partial class SensorSQLiteHelper
    {
        internal static int GetTypeCount(SensorType type, string tableName)
        {
            string commandText = string.Format("SELECT COUNT(*) FROM {0} WHERE type = {1}", tableName, (int)type);

            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(SensorSQLiteHelper.Connection, commandText));
        }
        internal static int GetTypeCount(SensorType type, bool isReadOnly, string tableName)
        {
            // isReadOnly is written as 1 or 0 and type as the enum's integer value, the same
            // encoding TableUUTSensor uses in its own queries.
            string commandText = string.Format("SELECT COUNT(*) FROM {0} WHERE type = {1} and isReadOnly = {2}", tableName, (int)type,isReadOnly? 1 : 0);

            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(SensorSQLiteHelper.Connection, commandText));
        }
    }
}
