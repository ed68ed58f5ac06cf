/*
 * Maps StandardResInfo records to a SQLite table named StandardResistance through
 * StandardResSQLiteHelper. The static constructor runs before the first member is used: it opens
 * the helper on its default data file and creates the table and indexes. Reads fetch a DataSet and
 * copy each row's eight columns into a StandardResInfo, selecting by id, in full, by a
 * SResSearchCondition or by index range. Inserts and updates build a column-to-value map in
 * GetSResKeyValuePairs. Deletes build SQL command text that ExcuteCommand runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LANTAFEN.StandardResistanceLib
{
    public class TableStandardResistance
    {
        private static readonly string tableName;

        static TableStandardResistance() 
        {
            tableName = "StandardResistance";
            // This runs inside the static constructor, so an exception here surfaces as a
            // TypeInitializationException on every later use of the type.
            InitializeTable(StandardResSQLiteHelper.dataFilePath);
        }

        public static void InitializeTable(string filePath)
        {
            StandardResSQLiteHelper.InitializeSResSQLiteHelper(filePath);
            // ON CONFLICT ROLLBACK on the primary key makes an insert with a duplicate id abort
            // and roll back any enclosing transaction, not just the one statement.
            string[] columns = new string[]{
                "id VARCHAR(34) PRIMARY KEY ON CONFLICT ROLLBACK NOT NULL UNIQUE",   //主键，唯一，不为空
                "name CHAR(16)",
                "calibrateDate DATETIME",
                "indateDays INT(2)",
                "nextCalDate DATETIME",
                "sn CHAR(16)",
                "note CHAR(16)",
                "resValue DOUBLE(15,12)"
            };
            StandardResSQLiteHelper.CreateTable(tableName, columns);
            string indexName = tableName;
            // Only id, name, the two dates and indateDays are indexed; sn, note and resValue are
            // not.
            string[] indexs = { "id", "name", "calibrateDate", "indateDays", "nextCalDate"};
            StandardResSQLiteHelper.CreateIndexs(indexName, indexs);
        }

        public static int GetTotalCount()
        {
            string cmdText = string.Format("SELECT COUNT(*) FROM {0}", tableName);
            // COUNT(*) comes back as an object and is converted to int; an empty table yields 0.
            return Convert.ToInt32(SelreFen.Data.SQLite.SQLiteHelper.ExecuteScalar(StandardResSQLiteHelper.Connection, cmdText));
        }

        public static int GetTotalCount(SResSearchCondition condition)
        {
            return StandardResSQLiteHelper.GetSearchCount(condition, tableName);
        }

        public static StandardResInfo GetStandardResInfo(Guid id)
        {
            // The Guid becomes the same default hyphenated text that GetSResKeyValuePairs stores,
            // so lookup is an exact text match. Only the first returned row is read, and null is
            // returned when none match.
            DataSet ds = StandardResSQLiteHelper.Get(tableName, "id", id.ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dataRow = ds.Tables[0].Rows[0];
                StandardResInfo entity = new StandardResInfo();
                // The date and number columns hold what GetSResKeyValuePairs wrote, and Convert
                // parses it back into DateTime, int and double here.
                entity.Id = new Guid(dataRow["id"].ToString());
                entity.Name = dataRow["name"].ToString();
                entity.CalibrateDate = Convert.ToDateTime(dataRow["calibrateDate"]);
                entity.IndateDays = Convert.ToInt32(dataRow["indateDays"]);
                entity.NextCalDate = Convert.ToDateTime(dataRow["nextCalDate"]);
                entity.SN = dataRow["sn"].ToString();
                entity.Note = dataRow["note"].ToString();
                entity.ResistanceValue = Convert.ToDouble(dataRow["resValue"]);
                return entity;
            }
            return null;
        }

        public static List<StandardResInfo> GetStandardResInfos()
        {
            DataSet ds = StandardResSQLiteHelper.Get(tableName, "id", string.Empty);
            List<StandardResInfo> list = new List<StandardResInfo>();
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                StandardResInfo entity = new StandardResInfo();
                entity.Id = new Guid(r["id"].ToString());
                entity.Name = r["name"].ToString();
                entity.CalibrateDate = Convert.ToDateTime(r["calibrateDate"]);
                entity.IndateDays = Convert.ToInt32(r["indateDays"]);
                entity.NextCalDate = Convert.ToDateTime(r["nextCalDate"]);
                entity.SN = r["sn"].ToString();
                entity.Note = r["note"].ToString();
                entity.ResistanceValue = Convert.ToDouble(r["resValue"]);
                list.Add(entity);
            }
            return list;
        }

        public static List<StandardResInfo> GetStandardResInfos(SResSearchCondition condition)
        {
            DataSet ds;
            // The condition must not be null. When SearchAll is true, the date and text filters
            // are skipped and every row is returned.
            if (!condition.SearchAll)
                ds = StandardResSQLiteHelper.GetSearch(condition, tableName);
            else 
                ds = StandardResSQLiteHelper.Get(tableName, "id", string.Empty);

            List<StandardResInfo> list = new List<StandardResInfo>();
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                StandardResInfo entity = new StandardResInfo();
                entity.Id = new Guid(r["id"].ToString());
                entity.Name = r["name"].ToString();
                entity.CalibrateDate = Convert.ToDateTime(r["calibrateDate"]);
                entity.IndateDays = Convert.ToInt32(r["indateDays"]);
                entity.NextCalDate = Convert.ToDateTime(r["nextCalDate"]);
                entity.SN = r["sn"].ToString();
                entity.Note = r["note"].ToString();
                entity.ResistanceValue = Convert.ToDouble(r["resValue"]);
                list.Add(entity);
            }
            return list;
        }

        public static List<StandardResInfo> GetStandardResInfos(int index, int count)
        {
            DataSet ds = StandardResSQLiteHelper.Get(tableName, "id", string.Empty);
            List<StandardResInfo> list = new List<StandardResInfo>();
            // The upper bound is clamped to the row count. With 12 rows, index 10 and count 5 give
            // rows 10 and 11 only, and an index past the end gives an empty list. The whole table
            // is still loaded before slicing.
            for (int i = index; i < Math.Min(index + count, ds.Tables[0].Rows.Count); i++)
            {
                StandardResInfo entity = new StandardResInfo();
                DataRow r = ds.Tables[0].Rows[i];
                entity.Id = new Guid(r["id"].ToString());
                entity.Name = r["name"].ToString();
                entity.CalibrateDate = Convert.ToDateTime(r["calibrateDate"]);
                entity.IndateDays = Convert.ToInt32(r["indateDays"]);
                entity.NextCalDate = Convert.ToDateTime(r["nextCalDate"]);
                entity.SN = r["sn"].ToString();
                entity.Note = r["note"].ToString();
                entity.ResistanceValue = Convert.ToDouble(r["resValue"]);
                list.Add(entity);
            }
            return list;
        }

        public static List<string> GetNames()
        {
            DataSet ds = StandardResSQLiteHelper.Get(tableName, "id", string.Empty);
            List<string> list = new List<string>();
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                string name = r["name"].ToString();
                list.Add(name);
            }
            return list;
        }

        public static List<string> GetNames(SResSearchCondition condition)
        {
            // Unlike GetStandardResInfos(condition), this does not check SearchAll; the condition
            // always goes to GetSearch.
            DataSet ds = StandardResSQLiteHelper.GetSearch(condition, tableName);
            List<string> list = new List<string>();
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                string name = r["name"].ToString();
                list.Add(name);
            }
            return list;
        }

        public static void AddStandardRestance(StandardResInfo resInfo)
        {
            StandardResSQLiteHelper.Add(tableName, GetSResKeyValuePairs(resInfo, false));
        }

        public static void AddStandardRestance(StandardResInfo[] resInfos)
        {
            if (resInfos != null)
            {
                // Each record goes through the single-record overload between BeginTransaction and
                // Commit. If any insert throws, Commit is skipped and disposing the transaction
                // rolls it back. A null array does nothing.
                using (SQLiteTransaction tranction = StandardResSQLiteHelper.Connection.BeginTransaction())
                {
                    SQLiteCommand cmd = new SQLiteCommand(StandardResSQLiteHelper.Connection);
                    foreach (StandardResInfo info in resInfos)
                    {
                        TableStandardResistance.AddStandardRestance(info);
                    }
                    tranction.Commit();
                    cmd.Dispose();
                }
            }
        }

        private static void Add(SQLiteCommand cmd, StandardResInfo resInfo)
        {
            StandardResSQLiteHelper.Add(cmd, tableName, GetSResKeyValuePairs(resInfo, false));
        }

        public static void UpdateSResInfo(StandardResInfo resInfo)
        {
            // The row is found by id alone, and every other column is overwritten from resInfo.
            Dictionary<string, object> whereMap = new Dictionary<string, object>();
            whereMap.Add("id", resInfo.Id.ToString());
            StandardResSQLiteHelper.Update(tableName, GetSResKeyValuePairs(resInfo, true), whereMap);
        }

        private static Dictionary<string, object> GetSResKeyValuePairs(StandardResInfo resInfo, bool isUpdate)
        {
            Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
            // On update the id is left out of the SET values because it is the WHERE key.
            if (!isUpdate)
            {
                keyValuePairs.Add("id", resInfo.Id.ToString());
            }
            keyValuePairs.Add("name", resInfo.Name);
            keyValuePairs.Add("calibrateDate", resInfo.CalibrateDate.ToString("yyyy-MM-dd HH:mm:ss"));
            keyValuePairs.Add("indateDays", resInfo.IndateDays.ToString());
            // nextCalDate is computed rather than taken from resInfo.NextCalDate. A CalibrateDate
            // with IndateDays 30 stores the date 30 days later at the same time of day. Both dates
            // are written as yyyy-MM-dd HH:mm:ss text, so fractions of a second are dropped.
            keyValuePairs.Add("nextCalDate", resInfo.CalibrateDate.AddDays(resInfo.IndateDays).ToString("yyyy-MM-dd HH:mm:ss"));
            keyValuePairs.Add("sn", resInfo.SN);
            keyValuePairs.Add("note", resInfo.Note);
            keyValuePairs.Add("resValue", resInfo.ResistanceValue);
            return keyValuePairs;
        }

        public static void DeleteSResInfo(Guid id)
        {
            List<string> actions = new List<string>();
            actions.Add(DeleteCommandText(id));
            // The result of ExcuteCommand is not passed back; DeleteSResInfos is the delete that
            // returns it.
            int ret = StandardResSQLiteHelper.ExcuteCommand(actions);
        }

        public static void DeleteSResInfo(StandardResInfo resInfo)
        {
            List<string> actions = new List<string>();
            actions.Add(DeleteCommandText(resInfo.Id));
            int ret = StandardResSQLiteHelper.ExcuteCommand(actions);
        }

        public static int DeleteSResInfos(string[] ids)
        {
            List<string> actions = new List<string>();
            actions.Add(DeleteCommandTexts(ids));
            int ret = StandardResSQLiteHelper.ExcuteCommand(actions);
            return ret;
        }

        public static void DeleteAll()
        {
            List<string> actions = new List<string>();
            actions.Add(DeleteAllCommandText());
            int ret = StandardResSQLiteHelper.ExcuteCommand(actions);
        }

        private static string DeleteCommandText(Guid resId)
        {
            // The Guid is written in its default hyphenated form inside quotes, matching how ids
            // are stored.
            return string.Format("Delete from {0} where id = '{1}'", tableName, resId);
        }

        private static string DeleteCommandTexts(string[] ids)
        {
            return SelreFen.Data.SQLite.SQLiteHelper.GetDeleteCommandText(tableName, "id", ids);
        }

        private static string DeleteAllCommandText()
        {
            return SelreFen.Data.SQLite.SQLiteHelper.GetDeleteAllCommandText(tableName);
        }

        public static void FactoryReset()
        {
            // The reset runs first, so Vacuum works on the file after the table has been reset.
            StandardResSQLiteHelper.FactoryReset(tableName);
            StandardResSQLiteHelper.Vacuum();
        }

    }
}
