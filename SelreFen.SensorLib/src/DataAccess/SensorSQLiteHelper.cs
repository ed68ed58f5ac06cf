using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Globalization;

using SelreFen.Data.SQLite;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using System.Data.Common;
using SelreFen.Formulae.Temperature.TCS;


namespace SelreFen.SensorLib.DataAccess
{
    /// <summary>
    /// 温度传感器数据库帮助类
    /// </summary>
    public partial class SensorSQLiteHelper
    {
        #region Global Variable
        /// <summary>
        /// 数据库版本
        /// </summary>
        static readonly int database_version = 1;
        /// <summary>
        /// 传感器数据库文件路径
        /// </summary>
        public static readonly string dataFilePath = string.Format(@"{0}\Profiles\SensorLib\Sensors.db", SelreFen.OS.Utility.StartupPath);

        /// <summary>
        /// Null until InitializeSensorSQLiteHelper assigns it. All query methods use this single
        /// instance, so none of them work before initialization.
        /// </summary>
        private static SQLiteConnection connection = null;
        /// <summary>
        /// 打开数据库的连接
        /// </summary>
        public static SQLiteConnection Connection
        {
            get
            {
                return connection;
            }
        }
        #endregion

        #region DataBase
        /// <summary>
        /// 打开数据库连接
        /// 
        /// </summary>
        /// <param name="path"></param>
        public static void InitializeSensorSQLiteHelper(string path)
        {
            // A missing file takes the creation path, which stamps the version but never calls
            // UpdateDBUserVersionTo.
            if (!File.Exists(path))//未创建
            {
                string dir = Path.GetDirectoryName(path);
                if (!Directory.Exists(dir))
                {
                    // SQLiteConnection.CreateFile needs the folder to exist, so missing parent
                    // directories are created first.
                    Directory.CreateDirectory(dir);
                }
                SQLiteConnection.CreateFile(path);
                connection = new SQLiteConnection();
                connection.ConnectionString = "Data Source=" + path + "; Pooling=true; FailIfMissing=false";
                connection.Open();
                // A new SQLite file starts with user_version 0, so it is stamped at once as
                // already being at database_version.
                SetDBUserVersion(database_version);
            }
            else//已创建
            {
                connection = new SQLiteConnection();
                connection.ConnectionString = "Data Source=" + path + "; Pooling=true; FailIfMissing=false";
                connection.Open();
                // Example: a file stamped 0 differs from database_version 1, so case 1 of
                // UpdateDBUserVersionTo runs and the file is then stamped 1. A file already at 1
                // skips both calls.
                int user_version = GetDBUserVersion();
                if (user_version != database_version)
                {
                    // The upgrade runs before the new number is written. If it throws, the stored
                    // version stays old and the upgrade runs again at the next initialization.
                    UpdateDBUserVersionTo(database_version);
                    SetDBUserVersion(database_version);
                }
            }
        }
        public static void SetDBUserVersion(int user_version)
        {
            // The integer is formatted straight into the statement. The value lives in the
            // database file header, not in any table.
            string sql = string.Format("PRAGMA user_version = {0};", user_version);
            SQLiteHelper.Execute(connection, sql);
        }
        public static int GetDBUserVersion()
        {
            string sql = "PRAGMA user_version;";
            // Convert.ToInt32 narrows the scalar returned by the query to an int.
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(connection, sql));
        }
        #endregion

        #region Table/Index
        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="tableName">数据表名</param>
        /// <param name="columns">列名</param>
        public static void CreateTable(string tableName, string[] columns)
        {
            SQLiteHelper.CreateTable(connection, tableName, columns);
        }

        /// <summary>
        /// 创建索引
        /// 在tableName中columns上建立索引
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        public static void CreateIndexs(string tableName, string[] columns)
        {
            // Builds one statement per column. For example, column name on table Sensors gives
            // "Create Index if not exists idx_name_Sensors on Sensors(name)", and "if not exists"
            // makes repeated calls harmless.
            List<string> lstCommand = new List<string>();
            foreach (string column in columns)
            {
                string commands = string.Format("Create Index if not exists idx_{0}_{1} on {1}({0})", column, tableName);
                lstCommand.Add(commands);
            }
            // All statements run in one transaction through ExcuteCommand. A failing statement
            // rolls back the whole batch, and that method returns 0 instead of throwing.
            ExcuteCommand(lstCommand);
        }
        #endregion

        #region Count

        /// <summary>
        /// 获取记录数
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columnName">筛选行名,为空不筛选</param>
        /// <param name="value">值，为空不筛选</param>
        /// <returns></returns>
        public static int GetCount(string tableName, string columnName, string value)
        {
            StringBuilder commandText = new StringBuilder("SELECT count(*) FROM ");
            commandText.Append(tableName);
            // Filtering needs both columnName and value to be non-empty. If either is null or
            // empty, the whole table is counted; for example, GetCount("Sensors", "type", "")
            // counts every row.
            if (!string.IsNullOrEmpty(columnName) && !string.IsNullOrEmpty(value))
            {
                commandText.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName, EscapeSqlValue(value));
            }
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(Connection, commandText.ToString()));
        }

        public static int GetTypeCount(int type, string tableName)
        {
            // Counts by loading every row whose type equals the number written as text and then
            // taking the row count, so it fetches full rows rather than running count(*).
            DataSet ds = Get(tableName, "type", type.ToString());
            return ds.Tables[0].Rows.Count;
        }

        public static int GetSearchCount(SearchCondition searchCondition, string tableName)
        {
            // Runs the full search query and counts the returned rows, so the count matches what
            // GetSearch lists for the same condition.
            DataSet ds = GetSearch(searchCondition, tableName);
            return ds.Tables[0].Rows.Count;
        }
        #endregion
        #region Select
        /// <summary>
        /// 依据传感器类型获取数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DataSet Get(string tableName, string columnName, string value, bool isAsc)
        {
            StringBuilder commandText = new StringBuilder("SELECT * FROM ");
            commandText.Append(tableName);

            // A null or empty value drops the where clause and returns every row; columnName is
            // then ignored.
            if (!string.IsNullOrEmpty(value))
            {
                commandText.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName, EscapeSqlValue(value));
            }
            // Sorts by rowid, which SQLite normally assigns in increasing order as rows are
            // inserted. For example, Get("T","type","2",false) builds "SELECT * FROM T where type
            // = '2' order by rowid DESC".
            commandText.Append(" order by rowid");
            if (!isAsc) commandText.Append(" DESC");

            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), null);

            return ds;
        }
        /// <summary>
        /// 获取指定内容的数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName1"></param>
        /// <param name="value1"></param>
        /// <param name="columnName2"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static DataSet Get(string tableName, string columnName1, string value1, string columnName2, string value2, bool isAsc)
        {
            StringBuilder commandText = new StringBuilder("SELECT * FROM ");
            commandText.Append(tableName);

            if (!string.IsNullOrEmpty(value1))
            {
                commandText.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName1, EscapeSqlValue(value1));
            }
            if (!string.IsNullOrEmpty(value2))
            {
                // The second filter is joined with "and" only when the first was written. For
                // example, an empty value1 and value2 "x" give "where columnName2 = 'x'".
                if (!string.IsNullOrEmpty(value1))
                    commandText.Append(" and ");
                else
                    commandText.Append(" where ");
                commandText.AppendFormat(CultureInfo.InvariantCulture, "{0} = '{1}'", columnName2, EscapeSqlValue(value2));
            }
            commandText.Append(" order by rowid");
            if (!isAsc) commandText.Append(" DESC");

            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), null);

            return ds;
        }
        /// <summary>
        /// 在所有表中查找其传感器类型为某类的名称和内容
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName1"></param>
        /// <param name="value1"></param>
        /// <param name="columnName2"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public static DataSet Get(string tableName, string columnName1, List<string> value1, string columnName2, string value2, bool isAsc)
        {
            StringBuilder commandText = new StringBuilder("SELECT * FROM ");
            commandText.Append(tableName);

            // Items are joined with commas and inserted as given, without added quotes, so each
            // must already be a valid SQL literal. An empty list applies no filter on columnName1.
            if (value1.Count > 0)
            {
                commandText.AppendFormat(CultureInfo.InvariantCulture, " where {0} in ({1})", columnName1, string.Join(",", value1.ToArray()));
            }
            if (!string.IsNullOrEmpty(value2))
            {
                if (value1.Count > 0)
                    commandText.Append(" and ");
                else
                    commandText.Append(" where ");
                commandText.AppendFormat(CultureInfo.InvariantCulture, "{0} = '{1}'", columnName2, EscapeSqlValue(value2));
            }
            commandText.Append(" order by rowid");
            if (!isAsc) commandText.Append(" DESC");

            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), null);

            return ds;
        }

        /// <summary>
        /// 按照给出的列和值查询
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columnName">列名</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public static DataSet Get(string tableName, string columnName, string value)
        {
            // Convenience overload that returns rows in ascending rowid order.
            return Get(tableName, columnName, value, true);
        }
        /// <summary>
        ///分页获取数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="offset">开始行</param>
        /// <param name="count">行数</param>
        /// <returns></returns>
        public static DataSet GetPage(string tableName, int offset, int count)
        {
            StringBuilder commandText = new StringBuilder("SELECT * FROM ");
            commandText.Append(tableName);
            // Newest rows come first. For example, offset 20 and count 10 skip the 20 newest rows
            // and return the next 10.
            commandText.AppendFormat(CultureInfo.InvariantCulture, " order by rowid desc limit {0} offset {1}", count, offset);

            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), null);
            return ds;
        }
        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columns">字段，Null或者""获取全部字段</param>
        /// <param name="offset">开始查询行，第一行是0</param>
        /// <param name="count">行数</param>
        /// <returns></returns>
        public static DataSet GetPage(string tableName, string columns, int offset, int count)
        {
            StringBuilder commandText = new StringBuilder();

            // A null or empty columns string becomes "*". Otherwise the text is used verbatim as
            // the select list, such as "id,name".
            commandText.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", string.IsNullOrEmpty(columns) ? "*" : columns, tableName, count, offset);

            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), null);
            return ds;
        }

        /// <summary>
        /// 获取查询结果
        /// </summary>
        /// <param name="searchCondition"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static DataSet GetSearch(SearchCondition searchCondition, string tableName)
        {
            StringBuilder commandText = new StringBuilder();
            // The select list is fixed, so the table must have all eleven columns named here, and
            // the result always carries exactly those columns.
            commandText.AppendFormat(CultureInfo.InvariantCulture, "select id,name,type,sn,tmin,tmax,calibrateDate,indateDays,nextCalDate,note,isReadOnly from " + tableName);

            // Tracks whether a where clause has been opened. The first active filter is prefixed
            // with " where " and each later one with " and ", so all filters combine with AND.
            bool where = false;
            // Text search is switched on by a non-empty SensorString but matches the separate
            // Likestrings terms. A row qualifies if any term occurs in its name, sn or note,
            // through a union of id subqueries.
            if (!string.IsNullOrEmpty(searchCondition.SensorString))
            {
                where = true;
                commandText.Append(" where id in (select id from " + tableName+" where id in (");
                int len = searchCondition.Likestrings.Length;

                for (int i = 0; i < len; i++)
                {
                    // With terms a and b, the name part becomes "select distinct id … name like
                    // '%a%' union select distinct id … name like '%b%' )". That closes the inner
                    // id list, and the sn and note loops then append further unions.
                    commandText.Append("select distinct id from " + tableName + " where name like '%");
                    // Escaping affects only quotes, so % and _ inside a term still act as LIKE
                    // wildcards.
                    commandText.Append(EscapeSqlValue(searchCondition.Likestrings[i]));
                    commandText.Append("%'");
                    if (i < len - 1)
                        commandText.Append(" union ");
                    else
                        commandText.Append(" )");
                }
                
                for (int i = 0; i < len; i++)
                {
                    commandText.Append("union select id from " + tableName + " where sn like '%");
                    commandText.Append(EscapeSqlValue(searchCondition.Likestrings[i]));
                    commandText.Append("%'");
                }

                    commandText.Append("");

                for (int i = 0; i < len; i++)
                {
                    commandText.Append(" union select id from " + tableName + " where note like '%");
                    commandText.Append(EscapeSqlValue(searchCondition.Likestrings[i]));
                    commandText.Append("%'");
                }
                commandText.Append(")");
            }

            if (searchCondition.TminEnable)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                // The bound is written as a quoted literal, so the column's SQLite type affinity
                // decides whether the comparison is numeric or textual.
                switch (searchCondition.TminAs)
                {
                    case MathCompare.LessOrEqual:
                        commandText.Append("tmin <= '");
                        break;
                    case MathCompare.Less:
                        commandText.Append("tmin < '");
                        break;
                    case MathCompare.GreaterOrEqual:
                        commandText.Append("tmin >= '");
                        break;
                    case MathCompare.Greater:
                        commandText.Append("tmin > '");
                        break;
                }
                commandText.Append(searchCondition.Tmin.ToString());
                commandText.Append("'");
            }

            if (searchCondition.TmaxEnable)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                // Follows the same pattern as tmin, with the operator chosen from TmaxAs.
                switch (searchCondition.TmaxAs)
                {
                    case MathCompare.GreaterOrEqual:
                        commandText.Append("tmax >= '");
                        break;
                    case MathCompare.Greater:
                        commandText.Append("tmax > '");
                        break;
                    case MathCompare.Less:
                        commandText.Append("tmax < '");
                        break;
                    case MathCompare.LessOrEqual:
                        commandText.Append("tmax <= '");
                        break;
                }
                commandText.Append(searchCondition.Tmax.ToString());
                commandText.Append("'");
            }

            if (searchCondition.Types.Count>0)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                string[] strs = new string[searchCondition.Types.Count];
                for (int i = 0; i < searchCondition.Types.Count; i++)
                {
                    // Each SensorType is cast to its integer value and quoted. For example, types
                    // with values 1 and 3 give "type in ('1','3')".
                    strs[i] = string.Format("'{0}'", (int)searchCondition.Types[i]);
                }
                
                commandText.Append(string.Format("type in ({0})",string.Join(",",strs)));
                
            }

            #region calibratedatecond
            // Calibration date bounds are exclusive. The yyyy-MM-dd HH:mm:ss format sorts the same
            // as text and as time, so the comparison follows date order when the column stores
            // that format.
            if (searchCondition.CalibrateDateStartEnable)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                commandText.Append("calibrateDate > '");
                commandText.Append(searchCondition.CalibrateDateStart.ToString("yyyy-MM-dd HH:mm:ss"));
                commandText.Append("'");
            }
            if (searchCondition.CalibrateDateEndEnable)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                commandText.Append("calibrateDate < '");
                commandText.Append(searchCondition.CalibrateDateEnd.ToString("yyyy-MM-dd HH:mm:ss"));
                commandText.Append("'");
            }
            #endregion calibratedatecond
            #region nextcalibratedatecond
            // Next-calibration bounds follow the same exclusive, text-ordered rule as
            // calibrateDate.
            if (searchCondition.NextCalDateStartEnable)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                commandText.Append("nextCalDate > '");
                commandText.Append(searchCondition.NextCalDateStart.ToString("yyyy-MM-dd HH:mm:ss"));
                commandText.Append("'");
            }
            if (searchCondition.NextCalDateEndEnable)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                commandText.Append("nextCalDate < '");
                commandText.Append(searchCondition.NextCalDateEnd.ToString("yyyy-MM-dd HH:mm:ss"));
                commandText.Append("'");
            }
            #endregion
            #region isCustomCond
            if (searchCondition.IsReadOnlyEnable)
            {
                if (!where)
                {
                    commandText.Append(" where ");
                    where = true;
                }
                else
                    commandText.Append(" and ");
                commandText.Append("isReadOnly = '");
                // The read-only state is matched against the text '1' or '0'.
                commandText.Append(searchCondition.IsReadOnly ? "1" : "0");
                commandText.Append("'");
            }
            #endregion

            commandText.Append(" order by rowid desc ");
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), null);
            return ds;
        }

        #endregion

        #region Add
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dic"></param>
        public static void Add(string tableName, Dictionary<string, object> dic)
        {
            StringBuilder commandText = new StringBuilder("SELECT * FROM ");
            commandText.Append(tableName);
            // dic must contain a "name" key. Otherwise the Dictionary indexer throws
            // KeyNotFoundException before anything is inserted.
            commandText.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", "name", EscapeSqlValue(Convert.ToString(dic["name"], CultureInfo.InvariantCulture)));
            commandText.Append(" order by rowid");

            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, commandText.ToString(), null);

            SQLiteHelper.Insert(connection, tableName, dic);
        }

        public static void Add(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic)
        {
            // Works through the caller's command instead of the static connection.
            SQLiteHelper.Insert(cmd, tableName, dic);
        }
        #endregion

        #region Modify

        public static void Update(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic, Dictionary<string, object> dicCond)
        {
            SQLiteHelper.Update(cmd, tableName, dic, dicCond);
        }

        public static void Update(SQLiteCommand cmd, string tableName, Dictionary<string, object> dic, string colCond, object varCond)
        {
            SQLiteHelper.Update(cmd, tableName, dic, colCond, varCond);
        }

        public static void Update(string tableName, Dictionary<string, object> dicData, Dictionary<string, object> dicCond)
        {
            // A short-lived command on the shared connection is created for this one update and
            // disposed when it returns.
            using (var cmd = new SQLiteCommand(Connection))
            {
                SQLiteHelper.Update(cmd, tableName, dicData, dicCond);
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除匹配记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="column"></param>
        /// <param name="obj"></param>
        public static int Delete(string tableName, string column, List<string> obj)
        {
            // The list is copied to an array for the shared helper, and that helper's result is
            // returned unchanged.
            return SQLiteHelper.Delete(connection, tableName, column, obj.ToArray());
        }

        /// <summary>
        /// 删除匹配记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="column"></param>
        /// <param name="value"></param>
        public static int Delete(string tableName, string column, string value)
        {
            return SQLiteHelper.Delete(connection, tableName, column, new string[] { value });
        }

        #endregion

        #region 脚本处理

        public static int ExcuteCommand(List<string> commandText)
        {
            // All statements share one transaction: either every one commits, or on any exception
            // all are rolled back.
            using (SQLiteTransaction tran = connection.BeginTransaction())
            {
                SQLiteCommand command = new SQLiteCommand(connection);
                command.Transaction = tran;

                try
                {
                    int count = 0;
                    for (int i = 0; i < commandText.Count; i++)
                    {
                        string cmdText = commandText[i];
                        // Empty or whitespace-only entries are skipped instead of being sent to
                        // SQLite.
                        if (cmdText.Trim().Length > 0)
                        {
                            command.CommandText = cmdText;
                            // Example: statements changing 3 and 2 rows plus one blank entry
                            // return 5.
                            count += command.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                    return count;
                }
                catch
                {
                    // On error the batch is rolled back and 0 is returned, the same value as a
                    // batch that changed no rows.
                    tran.Rollback();
                    return 0;
                }
            }
        }

        public static int ExcuteCommand(SQLiteCommand[] commands)
        {
            using (SQLiteTransaction tran = connection.BeginTransaction())
            {
                int count = 0;
                foreach (SQLiteCommand command in commands)
                {
                    // Each command is attached to the transaction begun on the shared connection,
                    // so the commands are expected to be built on that same connection.
                    command.Transaction = tran;
                    count += command.ExecuteNonQuery();
                }
                try
                {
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
        #endregion

        public static Stream GetStream(SQLiteDataReader reader, int columnIndx)
        {
            // Reads the value at columnIndx in 1 KB chunks, moving startIndex forward by the bytes
            // returned until GetBytes returns 0. For example, a 2500-byte value is read as 1024,
            // 1024 and 452 bytes.
            const int BUFFER_SIZE = 1024;
            byte[] outByte = new byte[BUFFER_SIZE];
            long retval;
            long startIndex = 0;
            MemoryStream stream = new MemoryStream();
            while ((retval = reader.GetBytes(columnIndx, startIndex, outByte, 0, outByte.Length)) > 0)
            {
                stream.Write(outByte, 0, (int)retval);
                startIndex += retval;
            }
            // The stream is rewound so the caller reads from the first byte; the returned
            // MemoryStream belongs to the caller.
            stream.Position = 0;
            return stream;
        }

        #region ER1.3 新增

        public static void FactoryReset(string tableName)
        {
            // Drops the whole table, schema included, so the table has to be created again before
            // it is used.
            SQLiteHelper.DropTable(connection, tableName);
        }
        #endregion ER1.3 新增
        #region 数据库优化

        /// <summary>
        /// 数据库 VACUUM操作
        /// </summary>
        public static void Vacuum()
        {
            // VACUUM rebuilds the database file to reclaim free pages, and SQLite refuses it while
            // a transaction is open on the connection.
            SQLiteHelper.Execute(connection, "VACUUM");
        }
        #endregion 数据库优化
        #region UpdateDBUserVersion
        /// <summary>
        /// 更新数据版本至（特定版本）
        /// </summary>
        /// <param name="version">更新数据库至（特定版本）</param>
        private static void UpdateDBUserVersionTo(int version)
        {
            // Each case holds the upgrade for one target version, and a version with no case does
            // nothing. Only version 1 has a step, which calls
            // TableUUTSensor.UpdateStandardTCSensors.
            switch (version)
            {
                case 1://userVersion的最小版本
                    TableUUTSensor.UpdateStandardTCSensors();
                    break;
            }
        }
        #endregion UpdateDBUserVersion

        private static string EscapeSqlValue(string value)
        {
            // Doubling single quotes keeps a value inside its quoted literal; for example, it's
            // becomes it''s. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
