using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using ProtoBuf;
using SelreFen.Data.SQLite;
using SelreFen.OS;

namespace LANTAFEN.TempControllers.DataAccess
{
    /// <summary>
    /// The stored heat sources: one row per controller, its record serialized in binaryData.
    /// </summary>
    public static class ControllerTable
    {
        private const string tableName = "Controller";
        public static readonly string dataFilePath = Path.Combine(Utility.StartupPath, "Profiles", "TempControllers", "Controllers.db");

        private static SQLiteConnection connection = null;

        /// <summary>
        /// Opens (creating if needed) the database at filePath; used before the first call, else
        /// dataFilePath is opened.
        /// </summary>
        public static void InitializeTable(string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (connection != null) connection.Close();
            connection = new SQLiteConnection("Data Source=" + filePath + "; Pooling=true; FailIfMissing=false");
            connection.Open();
            SQLiteHelper.CreateTable(connection, tableName, new string[] {
                "id VARCHAR(36) PRIMARY KEY NOT NULL",
                "binaryData BLOB"
            });
        }

        private static SQLiteConnection Connection
        {
            get
            {
                if (connection == null) InitializeTable(dataFilePath);
                return connection;
            }
        }

        public static int GetTotalCount()
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(Connection, "SELECT COUNT(*) FROM " + tableName));
        }

        /// <summary>
        /// The record of id, or null when there is none.
        /// </summary>
        public static DIControllerInfo LoadBinaryData(Guid id)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT binaryData FROM " + tableName + " WHERE id = @id", Connection))
            {
                command.Parameters.AddWithValue("@id", id.ToString());
                List<DIControllerInfo> list = Read(command);
                return list.Count > 0 ? list[0] : null;
            }
        }

        /// <summary>
        /// count records from offset, in the order they were first saved.
        /// </summary>
        internal static List<DIControllerInfo> LoadBinaryData(int offset, int count)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT binaryData FROM " + tableName + " ORDER BY rowid LIMIT @count OFFSET @offset", Connection))
            {
                command.Parameters.AddWithValue("@count", count);
                command.Parameters.AddWithValue("@offset", offset);
                return Read(command);
            }
        }

        /// <summary>
        /// Adds the record, or replaces the one with its Id.
        /// </summary>
        public static void SaveBinaryData(DIControllerInfo info)
        {
            using (MemoryStream stream = new MemoryStream())
            using (SQLiteCommand command = new SQLiteCommand(Connection))
            {
                Serializer.Serialize(stream, info);
                command.CommandText = "INSERT INTO " + tableName + " (id, binaryData) VALUES (@id, @data)" +
                    " ON CONFLICT(id) DO UPDATE SET binaryData = excluded.binaryData";
                command.Parameters.AddWithValue("@id", info.Id.ToString());
                command.Parameters.AddWithValue("@data", stream.ToArray());
                command.ExecuteNonQuery();
            }
        }

        private static List<DIControllerInfo> Read(SQLiteCommand command)
        {
            List<DIControllerInfo> list = new List<DIControllerInfo>();
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    using (MemoryStream stream = new MemoryStream((byte[])reader[0]))
                    {
                        list.Add(Serializer.Deserialize<DIControllerInfo>(stream));
                    }
                }
            }
            return list;
        }
    }
}
