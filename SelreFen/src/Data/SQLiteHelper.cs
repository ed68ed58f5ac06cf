using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace SelreFen.Data.SQLite
{
    /// <summary>
    /// Shared SQLite statements over a caller's connection or command. Values always travel as
    /// parameters; table and column names are written as given.
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// Creates the table unless it exists, so it can run on every start.
        /// </summary>
        /// <param name="columns">"name TYPE ..." definitions</param>
        public static void CreateTable(SQLiteConnection connection, string tableName, string[] columns)
        {
            Execute(connection, string.Format("CREATE TABLE IF NOT EXISTS {0} ({1})", tableName, string.Join(", ", columns)));
        }

        public static void DropTable(SQLiteConnection connection, string tableName)
        {
            Execute(connection, string.Format("DROP TABLE IF EXISTS {0}", tableName));
        }

        /// <summary>
        /// Runs one statement; returns the rows it changed.
        /// </summary>
        public static int Execute(SQLiteConnection connection, string commandText)
        {
            using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(SQLiteConnection connection, string commandText)
        {
            using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Fills a DataSet with the query's rows; the result table is Tables[0].
        /// </summary>
        public static DataSet ExecuteDataSet(SQLiteConnection connection, string commandText, params SQLiteParameter[] parameters)
        {
            DataSet ds = new DataSet();
            using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
            {
                if (parameters != null)
                    command.Parameters.AddRange(parameters);
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                {
                    adapter.Fill(ds);
                }
            }
            return ds;
        }

        /// <summary>
        /// Inserts one row: each key is a column, each value its value.
        /// </summary>
        public static int Insert(SQLiteConnection connection, string tableName, Dictionary<string, object> values)
        {
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                return Insert(command, tableName, values);
            }
        }

        public static int Insert(SQLiteCommand command, string tableName, Dictionary<string, object> values)
        {
            command.Parameters.Clear();
            List<string> columns = new List<string>();
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                columns.Add(pair.Key);
                names.Add(AddParameter(command, "@v", names.Count, pair.Value));
            }
            command.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", tableName, string.Join(", ", columns.ToArray()), string.Join(", ", names.ToArray()));
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Sets the given columns in the rows where every condition column equals its value.
        /// </summary>
        public static int Update(SQLiteCommand command, string tableName, Dictionary<string, object> values, Dictionary<string, object> conditions)
        {
            command.Parameters.Clear();
            List<string> sets = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                sets.Add(pair.Key + " = " + AddParameter(command, "@v", sets.Count, pair.Value));
            }
            List<string> wheres = new List<string>();
            foreach (KeyValuePair<string, object> pair in conditions)
            {
                wheres.Add(pair.Key + " = " + AddParameter(command, "@c", wheres.Count, pair.Value));
            }
            StringBuilder commandText = new StringBuilder();
            commandText.AppendFormat("UPDATE {0} SET {1}", tableName, string.Join(", ", sets.ToArray()));
            if (wheres.Count > 0)
                commandText.Append(" WHERE ").Append(string.Join(" AND ", wheres.ToArray()));
            command.CommandText = commandText.ToString();
            return command.ExecuteNonQuery();
        }

        public static int Update(SQLiteCommand command, string tableName, Dictionary<string, object> values, string conditionColumn, object conditionValue)
        {
            Dictionary<string, object> conditions = new Dictionary<string, object>();
            conditions.Add(conditionColumn, conditionValue);
            return Update(command, tableName, values, conditions);
        }

        /// <summary>
        /// Deletes the rows whose column holds one of the values; returns the rows deleted.
        /// </summary>
        public static int Delete(SQLiteConnection connection, string tableName, string column, string[] values)
        {
            if (values == null || values.Length == 0)
                return 0;
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                string[] names = new string[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    names[i] = AddParameter(command, "@p", i, values[i]);
                }
                command.CommandText = string.Format("DELETE FROM {0} WHERE {1} IN ({2})", tableName, column, string.Join(", ", names));
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Text of a DELETE for the rows whose column holds one of the values, for callers that
        /// batch command texts; the values are quoted as SQL literals.
        /// </summary>
        public static string GetDeleteCommandText(string tableName, string column, string[] values)
        {
            string[] literals = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                literals[i] = "'" + (values[i] ?? string.Empty).Replace("'", "''") + "'";
            }
            return string.Format("DELETE FROM {0} WHERE {1} IN ({2})", tableName, column, string.Join(", ", literals));
        }

        public static string GetDeleteAllCommandText(string tableName)
        {
            return string.Format("DELETE FROM {0}", tableName);
        }

        private static string AddParameter(SQLiteCommand command, string prefix, int index, object value)
        {
            string name = prefix + index;
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            return name;
        }
    }
}
