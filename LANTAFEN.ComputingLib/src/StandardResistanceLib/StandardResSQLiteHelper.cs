using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using SelreFen.Data.SQLite;

namespace LANTAFEN.StandardResistanceLib
{
    /// <summary>
    /// The standard-resistor database: one shared connection to its file, and the statements
    /// TableStandardResistance runs on it (the twin of TransducerSQLiteHelper).
    /// </summary>
    public class StandardResSQLiteHelper
    {
        public static readonly string dataFilePath = string.Format(@"{0}\Profiles\SensorLib\StandardResistance.db", SelreFen.OS.Utility.StartupPath);

        private static SQLiteConnection connection = null;
        public static SQLiteConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Opens the database file, creating it and its folder when missing; the connection replaces
        /// any earlier one.
        /// </summary>
        public static void InitializeSResSQLiteHelper(string path)
        {
            if (!File.Exists(path))
            {
                string folder = Path.GetDirectoryName(path);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                SQLiteConnection.CreateFile(path);
            }
            connection = new SQLiteConnection();
            connection.ConnectionString = "Data Source=" + path + "; Pooling=true; FailIfMissing=false";
            connection.Open();
        }

        public static void CreateTable(string tableName, string[] columns)
        {
            SQLiteHelper.CreateTable(connection, tableName, columns);
        }

        public static void CreateIndexs(string tableName, string[] columns)
        {
            List<string> commands = new List<string>();
            foreach (string column in columns)
            {
                commands.Add(string.Format("Create Index if not exists idx_{0}_{1} on {1}({0})", column, tableName));
            }
            ExcuteCommand(commands);
        }

        /// <summary>
        /// Every row, or with a value only the rows whose column equals it, in insertion order.
        /// </summary>
        public static DataSet Get(string tableName, string columnName, string value)
        {
            string commandText = "SELECT * FROM " + tableName;
            if (string.IsNullOrEmpty(value))
                return SQLiteHelper.ExecuteDataSet(connection, commandText + " order by rowid");
            return SQLiteHelper.ExecuteDataSet(connection, commandText + " where " + columnName + " = @value order by rowid", new SQLiteParameter("@value", value));
        }

        /// <summary>
        /// Rows matching the condition, newest first: any search term found in name, sn or note,
        /// and each enabled date bound (exclusive).
        /// </summary>
        public static DataSet GetSearch(SResSearchCondition condition, string tableName)
        {
            List<string> wheres = new List<string>();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            if (!string.IsNullOrEmpty(condition.SearchString) && condition.Likestrings != null)
            {
                List<string> likes = new List<string>();
                for (int i = 0; i < condition.Likestrings.Length; i++)
                {
                    string name = "@like" + i;
                    likes.Add(string.Format("name like {0} or sn like {0} or note like {0}", name));
                    parameters.Add(new SQLiteParameter(name, "%" + condition.Likestrings[i] + "%"));
                }
                wheres.Add("(" + string.Join(" or ", likes.ToArray()) + ")");
            }
            AddDateBound(wheres, parameters, condition.CalibrateDateStartEnable, "calibrateDate >", condition.CalibrateDateStart);
            AddDateBound(wheres, parameters, condition.CalibrateDateEndEnable, "calibrateDate <", condition.CalibrateDateEnd);
            AddDateBound(wheres, parameters, condition.NextCalDateStartEnable, "nextCalDate >", condition.NextCalDateStart);
            AddDateBound(wheres, parameters, condition.NextCalDateEndEnable, "nextCalDate <", condition.NextCalDateEnd);

            StringBuilder commandText = new StringBuilder("SELECT * FROM " + tableName);
            if (wheres.Count > 0)
                commandText.Append(" where ").Append(string.Join(" and ", wheres.ToArray()));
            commandText.Append(" order by rowid desc");
            return SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// Dates are stored as "yyyy-MM-dd HH:mm:ss" text, so bounds are compared in that form.
        /// </summary>
        private static void AddDateBound(List<string> wheres, List<SQLiteParameter> parameters, bool enabled, string comparison, DateTime bound)
        {
            if (!enabled)
                return;
            string name = "@date" + parameters.Count;
            wheres.Add(comparison + " " + name);
            parameters.Add(new SQLiteParameter(name, bound.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        public static int GetSearchCount(SResSearchCondition condition, string tableName)
        {
            return GetSearch(condition, tableName).Tables[0].Rows.Count;
        }

        public static void Add(string tableName, Dictionary<string, object> dic)
        {
            SQLiteHelper.Insert(connection, tableName, dic);
        }

        public static void Add(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic)
        {
            SQLiteHelper.Insert(cmd, tableName, dic);
        }

        public static void Update(string tableName, Dictionary<string, object> dicData, Dictionary<string, object> dicCond)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(connection))
            {
                SQLiteHelper.Update(cmd, tableName, dicData, dicCond);
            }
        }

        /// <summary>
        /// Runs the statements in one transaction; on any failure all are rolled back and 0 is
        /// returned, else the rows changed.
        /// </summary>
        public static int ExcuteCommand(List<string> commandText)
        {
            using (SQLiteTransaction tran = connection.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(connection))
                {
                    cmd.Transaction = tran;
                    try
                    {
                        int count = 0;
                        foreach (string text in commandText)
                        {
                            if (text.Trim().Length > 0)
                            {
                                cmd.CommandText = text;
                                count += cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                        return count;
                    }
                    catch
                    {
                        tran.Rollback();
                        return 0;
                    }
                }
            }
        }

        public static void FactoryReset(string tableName)
        {
            SQLiteHelper.DropTable(connection, tableName);
        }

        public static void Vacuum()
        {
            SQLiteHelper.Execute(connection, "VACUUM");
        }
    }
}
