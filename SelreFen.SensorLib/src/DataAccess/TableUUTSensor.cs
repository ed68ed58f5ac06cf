/*
 * Persists temperature sensors in the SQLite table UUTSensor, storing each one twice: as
 * searchable columns (name, type, tmin, tmax, dates, sn, note, isReadOnly) and as a protobuf-net
 * serialized copy of the whole object in binaryData. GetSensor rebuilds full objects by
 * deserializing that blob, while the GetSensorInfo, LoadSensorHeaders and GetNames overloads build
 * lighter results from the columns alone. AddSensor and UpdateSensor take their values from
 * GetSensorKeyValuePairs, which also derives nextCalDate. Queries go through SensorSQLiteHelper
 * and its shared Connection, and the table they need is created by InitializeTableUUTSensor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using ProtoBuf;
using SelreFen.Data.SQLite;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace SelreFen.SensorLib.DataAccess
{
    public class TableUUTSensor
    {
        /// <summary>
        /// Table name spliced into every SQL string this class builds or hands to
        /// SensorSQLiteHelper, so changing it points all members at a different table.
        /// </summary>
        private static readonly string tableName = "UUTSensor";
        /// <summary>
        /// Initializes SensorSQLiteHelper with the database file path, then creates the table and
        /// its indexes; the table must exist before any query in this class can succeed.
        /// </summary>
        public static void InitializeTableUUTSensor(string filePath)
        {
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(filePath);
            // SQLite does not enforce declared lengths such as CHAR(16) or INT(2); they only
            // select column affinity. ON CONFLICT ROLLBACK on id makes a duplicate-id insert abort
            // and roll back any open transaction, and NOT NULL on name and sn makes an insert with
            // a null Name or SN fail.
            string[] fields = new string[]{
                "id VARCHAR(34) PRIMARY KEY ON CONFLICT ROLLBACK NOT NULL UNIQUE", 
                "name CHAR(16) NOT NULL", 
                "type INT(2)",
                "tmin NUMERIC(8)",
                "tmax NUMERIC(8)",
                "calibrateDate DATETIME",
                "indateDays INT(2)",
                "nextCalDate DATETIME",
                "sn CHAR(16) NOT NULL",
                "note CHAR(16)",
                "isReadOnly BOOLEAN(1)",
                "binaryData BLOB"
            };
            SensorSQLiteHelper.CreateTable(tableName, fields);
            // Indexes are created after the table because they reference its columns; id is left
            // out since its PRIMARY KEY and UNIQUE constraints already give SQLite an index on it.
            SensorSQLiteHelper.CreateIndexs(tableName, new string[] { "name", "type", "calibrateDate", "indateDays", "nextCalDate", "tmin", "tmax", "isReadOnly" });
        }

        #region operate

        public static int GetTotalCount()
        {
            string commandText = string.Format("SELECT COUNT(*) FROM {0}", tableName);

            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(SensorSQLiteHelper.Connection, commandText));
        }

        /// <summary>
        /// SearchAll is cleared, the flag that GetSensorInfo(SearchCondition) and
        /// LoadSensorHeaders(SearchCondition) treat as "return every row", and IsReadOnlyEnable
        /// turns on the isReadOnly filter alongside the single type.
        /// </summary>
        public static int GetTotalCount(SensorType type, bool isReadOnly)
        {
            SearchCondition condition = new SearchCondition();
            condition.SearchAll = false;
            condition.Types.Add(type);
            condition.IsReadOnlyEnable = true;
            condition.IsReadOnly = isReadOnly;
            return SensorSQLiteHelper.GetSearchCount(condition, tableName);
        }

        /// <summary>
        /// Same as the single-type overload, with every listed type added to the condition.
        /// </summary>
        public static int GetTotalCount(List<SensorType> types, bool isReadOnly)
        {
            SearchCondition condition = new SearchCondition();
            condition.SearchAll = false;
            condition.Types.AddRange(types);
            condition.IsReadOnlyEnable = true;
            condition.IsReadOnly = isReadOnly;
            return SensorSQLiteHelper.GetSearchCount(condition, tableName);
        }

        public static int GetTotalCount(SearchCondition condition)
        {
            return SensorSQLiteHelper.GetSearchCount(condition, tableName);
        }

        /// <summary>
        /// Runs one COUNT query per type, ThermistorY, ThermistorSH and ThermistorABeta, over the
        /// whole table regardless of isReadOnly, and adds the results; counts of 4, 0 and 2 give 6.
        /// </summary>
        public static int GetNTCTotalCount()
        {
            return SensorSQLiteHelper.GetTypeCount(SensorType.ThermistorY, tableName) + SensorSQLiteHelper.GetTypeCount(SensorType.ThermistorSH, tableName) + SensorSQLiteHelper.GetTypeCount(SensorType.ThermistorABeta, tableName);
        }
        #region Get
        /// <summary>
        /// Loads the full object by deserializing the binaryData blob of the row with this id.
        /// Returns null when no row matches or when deserialization throws, because the exception
        /// is caught and sensor keeps its initial null.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(Guid id)
        {
            TemperatureSensorInfo sensor = null;
            // The id is embedded with Guid.ToString(), the lowercase hyphenated 36-character form,
            // which is also how GetSensorKeyValuePairs stores it, so the equality matches.
            using (SQLiteCommand command = new SQLiteCommand(string.Format("SELECT binaryData FROM {0} where id = '{1}'", tableName, id.ToString()), SensorSQLiteHelper.Connection))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        Stream stream = SensorSQLiteHelper.GetStream(reader, 0);
                        try
                        {
                            sensor = Serializer.Deserialize(typeof(TemperatureSensorInfo), stream) as TemperatureSensorInfo;
                        }
                        catch (Exception)
                        { 
                        }
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            return sensor;
        }

        /// <summary>
        /// Finds a sensor by name, serial number, type and read-only flag and deserializes its
        /// blob; if several rows match, only the first one the reader returns is used, and null
        /// comes back on no match or a failed deserialization.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(string name, string sn, SensorType type, bool isReadOnly)
        {
            TemperatureSensorInfo sensor = null;
            // type and isReadOnly go in as quoted text such as '3' and '1'; because those columns
            // have integer and numeric affinity, SQLite converts the text to a number before
            // comparing, so stored numbers still match.
            using (SQLiteCommand command = new SQLiteCommand(string.Format("SELECT binaryData FROM {0} where name = @name and sn = @sn and type = '{1}' and isReadOnly ='{2}'", tableName, ((int)type).ToString(), isReadOnly?"1":"0"), SensorSQLiteHelper.Connection))
            {
                // Null arguments are bound as empty strings, so a null name or sn matches rows
                // holding an empty string rather than a NULL column.
                command.Parameters.AddWithValue("@name", name ?? string.Empty);
                command.Parameters.AddWithValue("@sn", sn ?? string.Empty);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        Stream stream = SensorSQLiteHelper.GetStream(reader, 0);
                        try
                        {
                            sensor = Serializer.Deserialize(typeof(TemperatureSensorInfo), stream) as TemperatureSensorInfo;
                        }
                        catch (Exception)
                        {
                        }
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            return sensor;
        }

        /// <summary>
        /// Returns every row as a TemperatureSensorInfo built only from the table's columns;
        /// binaryData is not read, so anything kept only in the serialized copy stays as the
        /// parameterless constructor sets it.
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo()
        {
            DataSet ds = SensorSQLiteHelper.Get(tableName, "id", string.Empty);
            List<TemperatureSensorInfo> list = new List<TemperatureSensorInfo>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                TemperatureSensorInfo sensor = new TemperatureSensorInfo();
                sensor.Id = new Guid(row["id"].ToString());
                sensor.Name = row["name"].ToString();
                // type is stored as the enum's integer and cast straight back; an integer with no
                // matching SensorType member still casts without error.
                sensor.Type = (SensorType)Convert.ToInt32(row["type"]);
                sensor.TMin = Convert.ToDouble(row["tmin"]);
                sensor.TMax = Convert.ToDouble(row["tmax"]);
                // Both dates were written by GetSensorKeyValuePairs in "yyyy-MM-dd HH:mm:ss" form,
                // so whole seconds are the finest precision that comes back.
                sensor.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                sensor.IndateDays = Convert.ToInt32(row["indateDays"]);
                sensor.NextCalDate = Convert.ToDateTime(row["nextCalDate"]);
                sensor.SN = row["sn"].ToString();
                sensor.Note = row["note"].ToString();
                // Boolean.Parse accepts only the text True or False (any case), so this relies on
                // the adapter returning the BOOLEAN column as a bool; a cell reading 1 or 0 would
                // throw FormatException.
                sensor.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                list.Add(sensor);
            }
            return list;
        }

        /// <summary>
        /// Filters by passing two column/value pairs to the helper: the type as its integer text,
        /// e.g. "3", and the flag as "1" or "0".
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo(SensorType type, bool isReadOnly)
        {
            DataSet ds = SensorSQLiteHelper.Get(tableName, "type", ((int)type).ToString(), "isReadOnly", isReadOnly ? "1" : "0" ,true);
            List<TemperatureSensorInfo> list = new List<TemperatureSensorInfo>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                TemperatureSensorInfo sensor = new TemperatureSensorInfo();
                sensor.Id = new Guid(row["id"].ToString());
                sensor.Name = row["name"].ToString();
                sensor.Type = (SensorType)Convert.ToInt32(row["type"]);
                sensor.TMin = Convert.ToDouble(row["tmin"]);
                sensor.TMax = Convert.ToDouble(row["tmax"]);
                sensor.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                sensor.IndateDays = Convert.ToInt32(row["indateDays"]);
                sensor.NextCalDate = Convert.ToDateTime(row["nextCalDate"]);
                sensor.SN = row["sn"].ToString();
                sensor.Note = row["note"].ToString();
                sensor.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                list.Add(sensor);
            }
            return list;
        }

        /// <summary>
        /// The types become their integer strings first because the helper's list overload takes
        /// strings; types with values 3 and 5 become "3" and "5".
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo(List<SensorType> types, bool isReadOnly)
        {
            List<string> typeStrings = new List<string>();
            foreach (SensorType type in types)
            {
                typeStrings.Add(((int)type).ToString());
            }
            DataSet ds = SensorSQLiteHelper.Get(tableName, "type", typeStrings, "isReadOnly", isReadOnly ? "1" : "0", true);
            List<TemperatureSensorInfo> list = new List<TemperatureSensorInfo>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                TemperatureSensorInfo sensor = new TemperatureSensorInfo();
                sensor.Id = new Guid(row["id"].ToString());
                sensor.Name = row["name"].ToString();
                sensor.Type = (SensorType)Convert.ToInt32(row["type"]);
                sensor.TMin = Convert.ToDouble(row["tmin"]);
                sensor.TMax = Convert.ToDouble(row["tmax"]);
                sensor.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                sensor.IndateDays = Convert.ToInt32(row["indateDays"]);
                sensor.NextCalDate = Convert.ToDateTime(row["nextCalDate"]);
                sensor.SN = row["sn"].ToString();
                sensor.Note = row["note"].ToString();
                sensor.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                list.Add(sensor);
            }
            return list;
        }

        /// <summary>
        /// When SearchAll is true the condition's other filters are not consulted and every row is
        /// returned; otherwise GetSearch applies them.
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo(SearchCondition condition)
        {
            DataSet ds;
            if (condition.SearchAll == false)
                ds = SensorSQLiteHelper.GetSearch(condition, tableName);
            else
                ds = SensorSQLiteHelper.Get(tableName, "id", string.Empty);
            List<TemperatureSensorInfo> list = new List<TemperatureSensorInfo>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                TemperatureSensorInfo sensor = new TemperatureSensorInfo();
                sensor.Id = new Guid(row["id"].ToString());
                sensor.Name = row["name"].ToString();
                sensor.Type = (SensorType)Convert.ToInt32(row["type"]);
                sensor.TMin = Convert.ToDouble(row["tmin"]);
                sensor.TMax = Convert.ToDouble(row["tmax"]);
                sensor.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                sensor.IndateDays = Convert.ToInt32(row["indateDays"]);
                sensor.NextCalDate = Convert.ToDateTime(row["nextCalDate"]);
                sensor.SN = row["sn"].ToString();
                sensor.Note = row["note"].ToString();
                sensor.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                list.Add(sensor);
            }
            return list;
        }
        #endregion

        #region headers
        /// <summary>
        /// Reads one page of headers, selecting only the seven header columns and leaving the
        /// offset and count to GetPage, unlike the filtered overloads below, which load every
        /// matching row and slice it in memory.
        /// </summary>
        public static List<SensorHeader> LoadSensorHeaders(int offsetIndex, int count)
        {

            DataSet ds = SensorSQLiteHelper.GetPage(tableName, "id, name, sn, type , isReadOnly,calibrateDate,indateDays", offsetIndex, count);
            List<SensorHeader> headers =new List<SensorHeader>(ds.Tables[0].Rows.Count);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                SensorHeader header = new SensorHeader();
                header.Id = new Guid(Convert.ToString(row["id"]));
                header.Name = Convert.ToString(row["name"]);
                header.SN = Convert.ToString(row["sn"]);
                header.Type = (SensorType)Convert.ToUInt16(row["type"]);
                header.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                header.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                header.IndateDays = Convert.ToInt32(row["indateDays"]);
                
                headers.Add(header);

            }
            return headers;
        }
        /// <summary>
        /// Loads every row for the type and read-only flag, then copies only positions index to
        /// index + count - 1 into headers.
        /// </summary>
        public static List<SensorHeader> LoadSensorHeaders(SensorType type, bool isReadOnly, int index, int count)
        {
            List<SensorHeader> headers = new List<SensorHeader>();
            DataSet ds = SensorSQLiteHelper.Get(tableName, "type", ((int)type).ToString(), "isReadOnly", isReadOnly ? "1" : "0" , true);
            // The bound is clipped to the row count: with 25 rows, index 20 and count 10 give rows
            // 20 to 24, five headers, and an index of 25 or more gives an empty list.
            for (int i = index; i < Math.Min(index + count, ds.Tables[0].Rows.Count); i++)
            {
                SensorHeader header = new SensorHeader();
                DataRow row = ds.Tables[0].Rows[i];
                header.Id = new Guid(Convert.ToString(row["id"]));
                header.Name = Convert.ToString(row["name"]);
                header.SN = Convert.ToString(row["sn"]);
                header.Type = (SensorType)Convert.ToUInt16(row["type"]);
                header.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                header.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                header.IndateDays = Convert.ToInt32(row["indateDays"]);

                headers.Add(header);
            }
            return headers;
        }
        /// <summary>
        /// Like the single-type overload, but matches any of the given types.
        /// </summary>
        public static List<SensorHeader> LoadSensorHeaders(List<SensorType> types, bool isReadOnly, int index, int count)
        {
            List<string> typeStrings = new List<string>();
            foreach (SensorType type in types)
            {
                typeStrings.Add(((int)type).ToString());
            }
            List<SensorHeader> headers = new List<SensorHeader>();
            DataSet ds = SensorSQLiteHelper.Get(tableName, "type", typeStrings, "isReadOnly", isReadOnly ? "1" : "0", true);
            for (int i = index; i < Math.Min(index + count, ds.Tables[0].Rows.Count); i++)
            {
                SensorHeader header = new SensorHeader();
                DataRow row = ds.Tables[0].Rows[i];
                header.Id = new Guid(Convert.ToString(row["id"]));
                header.Name = Convert.ToString(row["name"]);
                header.SN = Convert.ToString(row["sn"]);
                header.Type = (SensorType)Convert.ToUInt16(row["type"]);
                header.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                header.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                header.IndateDays = Convert.ToInt32(row["indateDays"]);


                headers.Add(header);
            }
            return headers;
        }

        /// <summary>
        /// Mirrors GetSensorInfo(SearchCondition): SearchAll true skips the filters and yields a
        /// header for every row.
        /// </summary>
        public static List<SensorHeader> LoadSensorHeaders(SearchCondition condition)
        {
            DataSet ds;
            if (condition.SearchAll == false)
                ds = SensorSQLiteHelper.GetSearch(condition, tableName);
            else
                ds = SensorSQLiteHelper.Get(tableName, "id", string.Empty);

            List<SensorHeader> list = new List<SensorHeader>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                SensorHeader header = new SensorHeader();
                header.Id = new Guid(row["id"].ToString());
                header.Name = row["name"].ToString();
                header.Type = (SensorType)Convert.ToInt32(row["type"]);
                header.SN = row["sn"].ToString();
                header.IsReadOnly = Boolean.Parse(row["isReadOnly"].ToString());
                header.CalibrateDate = Convert.ToDateTime(row["calibrateDate"]);
                header.IndateDays = Convert.ToInt32(row["indateDays"]);

                list.Add(header);
            }
            return list;
        }
        #endregion

        #region name
        /// <summary>
        /// Returns the name of every row; duplicates are kept, since only id is unique in the
        /// schema.
        /// </summary>
        public static List<string> GetNames()
        {
            DataSet ds = SensorSQLiteHelper.Get(tableName, "id", string.Empty);
            List<string> list = new List<string>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string name = row["name"].ToString();
                list.Add(name);
            }
            return list;
        }

        public static List<string> GetNames(SensorType type, bool isReadOnly)
        {
            DataSet ds = SensorSQLiteHelper.Get(tableName, "type", ((int)type).ToString(), "isReadOnly", isReadOnly ? "1" : "0" , true);
            List<string> list = new List<string>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string name = row["name"].ToString();
                list.Add(name);
            }
            return list;
        }

        public static List<string> GetNames(List<SensorType> types, bool isReadOnly)
        {
            List<string> typeStrings = new List<string>();
            foreach (SensorType type in types)
            {
                typeStrings.Add(((int)type).ToString());
            }
            DataSet ds = SensorSQLiteHelper.Get(tableName, "type", typeStrings, "isReadOnly" ,isReadOnly? "1":"0", true);
            List<string> list = new List<string>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string name = row["name"].ToString();
                list.Add(name);
            }
            return list;
        }

        /// <summary>
        /// Unlike GetSensorInfo(SearchCondition) and LoadSensorHeaders(SearchCondition), this calls
        /// GetSearch without checking SearchAll.
        /// </summary>
        public static List<string> GetNames(SearchCondition condition)
        {
            DataSet ds = SensorSQLiteHelper.GetSearch(condition, tableName);
            List<string> list = new List<string>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string name = row["name"].ToString();
                list.Add(name);
            }
            return list;
        }
        #endregion
        #endregion

        #region insert
        /// <summary>
        /// Inserts one row; the values include id, so inserting an id that already exists runs into
        /// the ON CONFLICT ROLLBACK rule on the primary key.
        /// </summary>
        public static void AddSensor(TemperatureSensorInfo sensor)
        {
            Dictionary<string, object> values = GetSensorKeyValuePairs(sensor, false);
            SensorSQLiteHelper.Add(tableName, values);
        }

        /// <summary>
        /// 批量添加数据
        /// </summary>
        public static void AddSensors(TemperatureSensorInfo[] sensors)
        {
            //批量添加数据实际上是使用了事务
            if (sensors != null)
            {
                // A null array does nothing. Commit is reached only after every AddSensor call
                // returns; if one throws, the using block disposes the transaction uncommitted,
                // which rolls it back.
                using (SQLiteTransaction sqliteTran =SensorSQLiteHelper.Connection.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(SensorSQLiteHelper.Connection))
                    {
                        foreach (TemperatureSensorInfo sensor in sensors)
                        {
                            AddSensor(sensor);
                        }
                        sqliteTran.Commit();
                    }
                }

            }
        }
        /// <summary>
        /// Same values as AddSensor, but hands the given command to the helper's command-taking Add
        /// overload.
        /// </summary>
        private static void Add(SQLiteCommand cmd, TemperatureSensorInfo sensor)
        {
            Dictionary<string, object> values = GetSensorKeyValuePairs(sensor, false);
            SensorSQLiteHelper.Add(cmd, tableName, values);
        }

        /// <summary>
        /// Rewrites every column except id in the row whose id matches sensor.Id, including a fresh
        /// binaryData and a recomputed nextCalDate.
        /// </summary>
        public static void UpdateSensor(TemperatureSensorInfo sensor)
        {
            Dictionary<string, object> values = GetSensorKeyValuePairs(sensor, true);
            Dictionary<string, object> conditions = new Dictionary<string, object>();
            conditions.Add("id", sensor.Id.ToString());
            SensorSQLiteHelper.Update(tableName, values, conditions);
        }

        /// <summary>
        /// Builds the column-to-value map shared by insert and update; id is added only for
        /// inserts, so an update never rewrites the key that UpdateSensor uses as its condition.
        /// </summary>
        private static Dictionary<string, object> GetSensorKeyValuePairs(TemperatureSensorInfo sensor,bool isUpdate)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (isUpdate == false)
            {
                values.Add("id", sensor.Id.ToString());
            }
            values.Add("name", sensor.Name);
            values.Add("type", sensor.Type);
            values.Add("tmin", sensor.TMin);
            values.Add("tmax", sensor.TMax);
            // Dates are stored as "yyyy-MM-dd HH:mm:ss" text, dropping fractions of a second.
            values.Add("calibrateDate", sensor.CalibrateDate.ToString("yyyy-MM-dd HH:mm:ss"));
            values.Add("indateDays", sensor.IndateDays.ToString());
            // nextCalDate is derived here rather than taken from sensor.NextCalDate: CalibrateDate
            // plus IndateDays days at the same time of day, so IndateDays 365 puts it 365 days
            // after the calibration time and a negative value puts it earlier.
            values.Add("nextCalDate", sensor.CalibrateDate.AddDays(sensor.IndateDays).ToString("yyyy-MM-dd HH:mm:ss"));
            values.Add("sn", sensor.SN);
            values.Add("note", sensor.Note);
            values.Add("isReadOnly", sensor.IsReadOnly);
            // binaryData holds the whole sensor serialized with protobuf-net, the copy GetSensor
            // later deserializes; ToArray copies the bytes out before the stream is closed.
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, sensor);
            values.Add("binaryData", ms.ToArray());
            ms.Close();
            ms.Dispose();
            return values;
        }

        /// <summary>
        /// Replaces only binaryData in the row with sensor.Id, leaving the searchable columns as
        /// they were, and returns the rows changed: 1 for an existing id, 0 otherwise, since id is
        /// unique.
        /// </summary>
        public static int UpdateBinaryData(TemperatureSensorInfo sensor)
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, sensor);

            SQLiteCommand command = new SQLiteCommand(SensorSQLiteHelper.Connection);
            command.CommandText = string.Format("Update {0} set binaryData = (@binaryData) where id = '{1}' ", tableName, sensor.Id.ToString());
            command.Parameters.Add("@binaryData", DbType.Binary).Value =ms.ToArray() ;

            ms.Close();
            ms.Dispose();
            return command.ExecuteNonQuery();
        }
        #endregion

        #region delete
        /// <summary>
        /// Deletes the row with this id by passing a one-statement list to ExcuteCommand.
        /// </summary>
        public static void DeleteSensor(Guid id)
        {
            List<string> commands = new List<string>();
            commands.Add(DeleteCommandText(id));
            int value = SensorSQLiteHelper.ExcuteCommand(commands);
        }

        /// <summary>
        /// Only sensor.Id selects the row; the other fields play no part.
        /// </summary>
        public static void DeleteSensor(TemperatureSensorInfo sensor)
        {
            List<string> commands = new List<string>();
            commands.Add(DeleteCommandText(sensor.Id));
            int value = SensorSQLiteHelper.ExcuteCommand(commands);
        }

        /// <summary>
        /// Builds a single delete statement covering all the given ids and returns whatever
        /// ExcuteCommand reports for it.
        /// </summary>
        public static int DeleteSensors(string[] ids)
        {
            List<string> commands = new List<string>();
            commands.Add(DeleteCommandTexts(ids));
            int value = SensorSQLiteHelper.ExcuteCommand(commands);
            return value;
        }

        /// <summary>
        /// Removes every row with one statement; unlike FactoryReset it does not vacuum the
        /// database file.
        /// </summary>
        public static void DeleteAll()
        {
            List<string> commands = new List<string>();
            commands.Add(DeleteAllCommandText());
            int value = SensorSQLiteHelper.ExcuteCommand(commands);
        }

        private static string DeleteCommandText(Guid sensorId)
        {
            return string.Format("Delete from {0} where id = '{1}'", tableName, sensorId);
        }
        private static string DeleteCommandTexts(string[] ids)
        {
            return SQLiteHelper.GetDeleteCommandText(tableName, "id", ids);
        }

        private static string DeleteAllCommandText()
        {
            return SQLiteHelper.GetDeleteAllCommandText(tableName);
        }
        #endregion

        /// <summary>
        /// Vacuum runs after the reset, so SQLite's VACUUM rebuilds the file once the reset is done
        /// and can return any pages it freed.
        /// </summary>
        public static void FactoryReset()
        {
            SensorSQLiteHelper.FactoryReset(tableName);
            SensorSQLiteHelper.Vacuum();
        }

        /// <summary>
        /// Converts each StandardTC row into a TCSStandardSensor: reads the rows of that type,
        /// deserializes each blob as StandardTCSensor, then rewrites the row under the same id from
        /// the converted object. Rows whose blob fails to deserialize or yields null are skipped
        /// and left unchanged.
        /// </summary>
        internal static void UpdateStandardTCSensors()
        {
            // Only type is filtered, with no isReadOnly pair, so read-only and writable rows of
            // this type are both converted.
            DataSet ds = SensorSQLiteHelper.Get(tableName, "type", ((int)SensorType.StandardTC).ToString());
            List<StandardTCSensor> list = new List<StandardTCSensor>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                byte[] data = (byte[])row["binaryData"];
                if (data != null)
                {
                    try
                    {
                        MemoryStream ms = new MemoryStream(data);
                        ms.Position = 0;
                        StandardTCSensor sensor = Serializer.Deserialize(typeof(StandardTCSensor), ms) as StandardTCSensor;
                        if(sensor != null) list.Add(sensor);
                    }
                    catch
                    { }
                }
            }

            // Writing starts only after every row has been read, so the updates work from the
            // collected list rather than from the DataSet being enumerated.
            foreach (StandardTCSensor sensor in list)
            {
                // Copies the stored sensor's id and fields one by one, including BaseTCName,
                // ParamType and ParamA to ParamC, so the new object targets the same row.
                TCSStandardSensor standardSensor = new TCSStandardSensor(
                    sensor.Id,
                        sensor.Name,
                        sensor.ElectricalUnitId,
                        sensor.TemperatureUnitId,
                         sensor.TMin,
                        sensor.TMax,
                        sensor.CalibrateDate,
                        sensor.IndateDays,
                        sensor.SN,
                        sensor.Note,
                        sensor.BaseTCName,
                        sensor.ParamType,
                        sensor.ParamA,
                        sensor.ParamB,
                        sensor.ParamC);

                // UpdateSensor keeps the id and rewrites the columns and binaryData from
                // standardSensor.
                UpdateSensor(standardSensor);
            }
        }
    }
}
