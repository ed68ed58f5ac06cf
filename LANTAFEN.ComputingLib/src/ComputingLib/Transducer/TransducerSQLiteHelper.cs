/*
 * Static access layer for the transducer SQLite database, built around one shared connection.
 * InitializeTransducerSQLiteHelper must run first: it creates the folder and file if needed and
 * opens the connection that every other method reads from the static field. Query methods build
 * SQL text with single quotes escaped by EscapeValue (the list overload of Get binds parameters
 * instead) and return DataSets through SQLiteHelper. Inserts, updates, deletes, table creation and
 * drops are forwarded to SQLiteHelper. GetSearch turns a TransSearchCondition into a WHERE clause,
 * and ExcuteCommand runs a batch of statements inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using System.Globalization;
using SelreFen.Data.SQLite;

namespace LANTAFEN.ComputingLib.Transducer
{
    public class TransducerSQLiteHelper
    {
        /// <summary>
        /// Null until InitializeTransducerSQLiteHelper has run.
        /// </summary>
        public static SQLiteConnection Connection
        {
            get { return connection; }
        } 
        
        /// <summary>
        /// Default database location under the startup folder, computed once when the type is
        /// initialized.
        /// </summary>
        public static readonly string dataFilePath = string.Format(@"{0}\Profiles\SensorLib\Transducer.db", SelreFen.OS.Utility.StartupPath);
        /// <summary>
        /// 连接对象
        /// </summary>
        private static SQLiteConnection connection = null;
        /// <summary>
        /// 初始化连接
        /// </summary>
        /// <param name="path">数据库路径</param>
        public static void InitializeTransducerSQLiteHelper(string path)
        {
            // Only a missing file is created, along with its folder; an existing database is
            // opened as it is.
            if (!File.Exists(path))
            {
                //自动创建目录
                string folder = Path.GetDirectoryName(path);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                //创建新数据库
                SQLiteConnection.CreateFile(path);
            }
            connection = new SQLiteConnection();
            // FailIfMissing=false lets SQLite create the file itself; Pooling=true reuses pooled
            // connections.
            connection.ConnectionString = "Data Source=" + path + "; Pooling=true; FailIfMissing=false";
            //打开连接
            connection.Open();
        }
        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="columns">格式：列名 列类型</param>
        /// <example>string[]{"iTest INTEGER","iMax INTEGER"}</example>
        public static void CreateTable(string tableName, string[] columns)
        {
            // Each entry in columns is "name TYPE", for example "sn TEXT".
            SQLiteHelper.CreateTable(connection, tableName, columns);
        }
        /// <summary>
        /// 获取某表中数据总数
        /// </summary>
        public static int GetCount(string tableName,string columnName,string value)
        {
            StringBuilder sb = new StringBuilder("SELECT count(*) FROM ");
            sb.Append(tableName);
            // The filter is added only when both column and value are non-empty; otherwise every
            // row is counted. For example, ("T","name","O'Neil") gives SELECT count(*) FROM T
            // where name = 'O''Neil'.
            if (!string.IsNullOrEmpty(columnName) && !string.IsNullOrEmpty(value))
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName, EscapeValue(value));
            }
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(Connection, sb.ToString()));
        }
        public static int GetSearchCount(TransSearchCondition searchCondition,string tableName)
        {
            // Runs the full search and counts the returned rows in memory, so it costs as much as
            // GetSearch itself.
            DataSet ds = GetSearch(searchCondition, tableName);
            return ds.Tables[0].Rows.Count;
        }
        /// <summary>
        /// 创建索引
        /// </summary>
        public static void CreateIndexs(string tableName, string[] columns)
        {
            List<string> command = new List<string>();
            string temp;
            for (int i = 0; i < columns.Length; ++i)
            {
                temp = columns[i];
                // The index name is idx_{column}_{table}, so column "sn" on table "T" gives
                // idx_sn_T on T(sn). "if not exists" makes repeated calls no-ops.
                string sql = string.Format("Create Index if not exists idx_{0}_{1} on {1}({0})", temp, tableName);
                command.Add(sql);
            }
            // All index statements share one transaction; if any of them fails, none is kept and 0
            // is returned.
            ExcuteCommand(command);
        }
        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string EscapeValue(string value)
        {
            // Doubling each single quote keeps the value inside its '...' literal; null passes
            // through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #region 查询相关

        
        /// <summary>
        /// 查询指定表中某些列的所有内容
        /// </summary>
        public static DataSet Get(string tableName, string columnName, string value, bool isAsc)
        {
            StringBuilder sb = new StringBuilder("SELECT * FROM ");
            sb.Append(tableName);
            // An empty or null value means no filter, so all rows come back.
            if (!string.IsNullOrEmpty(value))
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName, EscapeValue(value));
            }
            // Rows come back in rowid order, reversed when isAsc is false.
            sb.Append(" order by rowid");
            if (!isAsc)
                sb.Append(" DESC");
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, sb.ToString(), null);
            return ds;
        }
        /// <summary>
        /// 查询指定表中某些列的所有内容
        /// </summary>
        public static DataSet Get(string tableName, string columnName1, string value1, string columnName2, string value2, bool isAsc)
        {
            StringBuilder sb = new StringBuilder("SELECT * FROM ");
            sb.Append(tableName);
            if (!string.IsNullOrEmpty(value1))
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", columnName1, EscapeValue(value1));
            }
            // Each condition is added only when its value is non-empty. The second one begins the
            // clause with " where " if the first was skipped, and joins with " and " otherwise.
            if (!string.IsNullOrEmpty(value2))
            {
                if(!string.IsNullOrEmpty(value1))
                    sb.Append(" and ");
                else
                    sb.Append(" where ");
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0} = '{1}'", columnName2, EscapeValue(value2));
            }
            sb.Append(" order by rowid");
            if (!isAsc)
                sb.Append(" DESC");
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, sb.ToString(), null);
            return ds;
        }
        /// <summary>
        /// 查询指定表中某些列的所有内容
        /// </summary>
        public static DataSet Get(string tableName, string columnName1, List<string> value1, bool isAsc)
        {
            StringBuilder sb = new StringBuilder("SELECT * FROM ");
            sb.Append(tableName);
            DataSet ds = new DataSet();
            using (SQLiteCommand cmd = new SQLiteCommand(connection))
            {
                // Values are bound as @p0..@pN-1: {"a","b"} gives "where col in (@p0,@p1)". An
                // empty list adds no filter and returns all rows.
                if (value1.Count > 0)
                {
                    string[] names = new string[value1.Count];
                    for (int i = 0; i < value1.Count; i++)
                    {
                        names[i] = "@p" + i.ToString(CultureInfo.InvariantCulture);
                        cmd.Parameters.AddWithValue(names[i], value1[i]);
                    }
                    sb.AppendFormat(CultureInfo.InvariantCulture, " where {0} in ({1})", columnName1, string.Join(",", names));
                }
                sb.Append(" order by rowid");
                if (!isAsc)
                    sb.Append(" DESC");
                cmd.CommandText = sb.ToString();
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    adapter.Fill(ds);
                }
            }
            return ds;
        }

        /// <summary>
        /// 查询指定表中某些列的所有内容
        /// </summary>
        public static DataSet Get(string tableName, string columnName, string value)
        {
            // Same as the four-argument Get, in ascending rowid order.
            return Get(tableName, columnName, value, true);
        }
        /// <summary>
        /// 查询指定表中某些列的部分内容
        /// </summary>
        /// <param name="offset">起始点</param>
        /// <param name="count">需要查询的数量</param>
        public static DataSet GetPage(string tableName, int offset, int count)
        {
            StringBuilder sql = new StringBuilder("SELECT * FROM ");
            sql.Append(tableName);
            // Newest rows first. For example, offset 20 and count 10 returns the 21st to 30th rows
            // counted from the newest.
            sql.AppendFormat(CultureInfo.InvariantCulture, " order by rowid desc limit {0} offset {1}", count, offset);
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, sql.ToString());
            return ds;
        }
        public static DataSet GetPage(string tableName, string columns, int offset, int count)
        {
            StringBuilder sql = new StringBuilder();
            // columns is inserted as given, as a comma-separated list such as "id,name".
            sql.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", columns, tableName, count, offset);
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, sql.ToString());
            return ds;
        }
         public static DataSet GetSearch(TransSearchCondition searchCondition,string tableName)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat(CultureInfo.InvariantCulture, @"select id,name,OutputType,InputType,sn,calibrateDate,indateDays,nextCalDate,note from "+tableName);
            // Becomes true after the first condition, so each later condition is joined with " and
            // " rather than opening a new " where ".
            bool isExecSqlAnd = false;
            // A row matches when its name, sn or note contains any keyword. For keywords {"a","b"}
            // the SQL reads: where id in (select id from T where id in (… name like '%a%' union …
            // name like '%b%' )union … sn like '%a%' … union … note like '%b%'). An empty keyword
            // becomes LIKE '%%', which matches any non-null value.
            if (!string.IsNullOrEmpty(searchCondition.AboutString))
            {
                isExecSqlAnd = true;
                sql.Append(" where id in (select id from "+tableName+" where id in (");
                // The keywords come from Likestrings, which the AboutString setter fills; the two
                // are expected to agree.
                int length = searchCondition.Likestrings.Length;
                for (int i = 0; i < length; i++)
                {
                    sql.Append(@"select distinct id from "+tableName+" where name like '%");
                    sql.Append(EscapeValue(searchCondition.Likestrings[i]));
                    sql.Append(@"%'");
                    // The last name subquery closes the inner "id in (" list; the earlier ones are
                    // joined by union.
                    if (i >= (length - 1))
                        sql.Append(@" )");
                    else
                        sql.Append(@" union ");
                }
                for (int i = 0; i < length; i++)
                {
                    sql.Append(@"union select id from "+tableName+" where sn like '%");
                    sql.Append(EscapeValue(searchCondition.Likestrings[i]));
                    sql.Append(@"%'");
                }
                for (int i = 0; i < length; i++)
                {
                    sql.Append(@" union select id from "+tableName+" where note like '%");
                    sql.Append(EscapeValue(searchCondition.Likestrings[i]));
                    sql.Append(@"%'");
                }
                // Closes the outer "id in (" opened above.
                sql.Append(@")");
            }
            if (searchCondition.Types.Count > 0)
            {
                if (!isExecSqlAnd)
                {
                    sql.Append(" where ");
                    isExecSqlAnd = true;
                }
                else
                    sql.Append(" and ");
                string[] sTypes = new string[searchCondition.Types.Count];
                for (int i = 0; i < searchCondition.Types.Count; i++)
                {
                    // Enum values are compared as quoted integers: types with values 1 and 3 give
                    // OutputType in ('1','3').
                    sTypes[i] = string.Format("'{0}'",((int)searchCondition.Types[i]));
                }
                sql.Append(string.Format("OutputType in ({0})", string.Join(",", sTypes)));
            }
           // Each enabled bound adds a strict (exclusive) comparison against the date written as a
           // quoted text literal.
           if (searchCondition.CalibrateDateStartEnable)
            {
                if (!isExecSqlAnd)
                {
                    sql.Append(" where ");
                    isExecSqlAnd = true;
                }
                else
                    sql.Append(" and ");
                sql.Append(string.Format("calibrateDate > '{0}'", searchCondition.CalibrateDateStart.ToString(@"yyyy-MM-dd HH;mm:ss")));
            }
            if(searchCondition.CalibrateDateEndEnable)
            {
                if (!isExecSqlAnd)
                {
                    sql.Append(" where ");
                    isExecSqlAnd = true;
                }
                else
                    sql.Append(" and ");
                sql.Append(string.Format("calibrateDate < '{0}'", searchCondition.CalibrateDateEnd.ToString(@"yyyy-MM-dd HH;mm:ss")));
            }
            if(searchCondition.NextCalDateStartEnable)
            {
                if (!isExecSqlAnd)
                {
                    sql.Append(" where ");
                    isExecSqlAnd = true;
                }
                else
                    sql.Append(" and ");
                sql.Append(string.Format("nextCalDate > '{0}'", searchCondition.NextCalDateStart.ToString(@"yyyy-MM-dd HH;mm:ss")));
            }
            if(searchCondition.NextCalDateEndEnable)
            {
                if (!isExecSqlAnd)
                {
                    sql.Append(" where ");
                    isExecSqlAnd = true;
                }
                else
                    sql.Append(" and ");
                sql.Append(string.Format("nextCalDate < '{0}'", searchCondition.NextCalDateEnd.ToString(@"yyyy-MM-dd HH;mm:ss")));
            }
            
            // Results are newest first.
            sql.Append(" order by rowid desc ");
            DataSet ds = SQLiteHelper.ExecuteDataSet(connection, sql.ToString());
            return ds;
        }
        #endregion
        #region 新增相关

        /// <summary>
        /// 新增读数信息
        /// </summary>
        /// <param name="dic">列名和数据的键值对</param>
        public static void Add(string tableName, Dictionary<string, object> dic)
        {
            StringBuilder sql = new StringBuilder("SELECT * FROM ");
            sql.Append(tableName);
            // dic must contain a "name" key; otherwise the indexer throws KeyNotFoundException
            // before anything is inserted.
            sql.AppendFormat(CultureInfo.InvariantCulture, " where {0} = '{1}'", "name", EscapeValue(Convert.ToString(dic["name"], CultureInfo.InvariantCulture)));
            sql.Append(" order by rowid");
            DataSet da = SQLiteHelper.ExecuteDataSet(connection, sql.ToString());
            // The row is inserted whatever the preceding name lookup returned.
            SQLiteHelper.Insert(connection,tableName, dic);
        }
        public static void Add(SQLiteCommand cmd,string tableName, Dictionary<string, object> dic)
        {
            // Using the caller's command lets the insert join a transaction the caller already
            // holds.
            SQLiteHelper.Insert(cmd, tableName, dic);
        }

        #endregion

        #region 修改相关

        /// <summary>
        /// 更新数据
        /// </summary>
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
            // A temporary command on the shared connection, disposed once the update finishes.
            using (SQLiteCommand cmd = new SQLiteCommand(Connection))
            {
                SQLiteHelper.Update(cmd, tableName, dicData, dicCond);
            }
        }

        #endregion

        #region 删除相关

        /// <summary>
        /// 删除数据,参数columns需为主键
        /// </summary>
        public static int Delete(string tableName, string column, List<string> obj)
        {
            // Returns the count reported by SQLiteHelper.Delete, one key value per list entry.
            return SQLiteHelper.Delete(connection, tableName, column, obj.ToArray());
        }

        public static int Delete(string tableName, string column, string value)
        {
            return SQLiteHelper.Delete(connection, tableName, column, new string[] { value });
        }

        /// <summary>
        /// 执行command命令
        /// </summary>
        /// <param name="commandText">command命令列表</param>
        /// <returns>返回影响行数</returns>
        public static int ExcuteCommand(List<string> commandText)
        {
            using (SQLiteTransaction tran = connection.BeginTransaction())
            {
                // One command object is reused for every statement, each run under the same
                // transaction.
                SQLiteCommand cmd = new SQLiteCommand(connection);
                cmd.Transaction = tran;
                try
                {
                    int iRet = 0;
                    for (int i = 0; i < commandText.Count; ++i)
                    {
                        string command = commandText[i];
                        // Empty or whitespace-only entries are skipped.
                        if (command.Trim().Length > 0)
                        {
                            cmd.CommandText = command;
                            iRet += cmd.ExecuteNonQuery();
                        }
                    }

                    //提交事务
                    tran.Commit();
                    return iRet;
                }
                catch
                {
                    // Any exception undoes every statement in the batch. Because 0 is then
                    // returned, a result of 0 can mean either failure or that no rows were
                    // affected.
                    tran.Rollback();
                    return 0;
                }
            }
        }

        /// <summary>
        /// 执行command命令
        /// </summary>
        /// <param name="commands">command命令列表</param>
        /// <returns>返回影响行数</returns>
        public static int ExcuteCommand(SQLiteCommand[] commands)
        {
            using (SQLiteTransaction tran = connection.BeginTransaction())
            {
                int iRet = 0;
                foreach (SQLiteCommand command in commands)
                {
                    command.Transaction = tran;
                    // These calls are outside the try, so an exception from a statement goes to
                    // the caller instead of returning 0.
                    iRet += command.ExecuteNonQuery();
                }

                //提交事务
                try
                {
                    tran.Commit();
                    return iRet;
                }
                catch
                {
                    tran.Rollback();
                    return 0;
                }
            }
        }

        #endregion
        /// <summary>
        /// 将SQLiteDataReader中某列读取到Stream中
        /// </summary>
        /// <param name="columnIndx">数据库列索引</param>
        public static Stream GetStream(SQLiteDataReader reader,int columnIndx)
        {
            byte[] buff = new byte[1024];
            long len = 0;
            long readLen = 0;
            MemoryStream ms = new MemoryStream();
            // The blob is read in 1024-byte chunks, each read starting at the running offset,
            // until GetBytes returns 0. A 2500-byte value is read as 1024, 1024 and 452 bytes.
            while ((len = reader.GetBytes(columnIndx, readLen, buff, 0, buff.Length)) > 0)
            {
                ms.Write(buff, 0, (int)len);
                readLen += len;
            }
            // Rewound so the caller reads from the start; the caller owns and disposes the stream.
            ms.Position = 0;
            return ms;
        }
        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        public static void FactoryReset(string tableName)
        {
            // Drops the table with its data; CreateTable must run again before the table can be
            // used.
            SQLiteHelper.DropTable(connection, tableName);
        }
        /// <summary>
        /// 压缩数据库
        /// 数据库删除或修改数据后，需使用此方法压缩数据库大小，否则数据库会占用较大的无意义的空间
        /// </summary>
        public static void Vacuum()
        {
            // VACUUM rebuilds the whole database file.
            SQLiteHelper.Execute(connection, "VACUUM");
        }
    }
}
