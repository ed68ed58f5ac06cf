using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ProtoBuf;

namespace LANTAFEN.ComputingLib.Transducer
{
    /// <summary>
    /// Static access to the UUTTransducer table of the transducer database: summary columns for
    /// filtering, binaryData for the whole serialized TransducerInfo.
    /// </summary>
    public class TableUUTTransducer
    {
        private static readonly string tableName = "UUTTransducer";

        static TableUUTTransducer()
        {
            InitializeTable(TransducerSQLiteHelper.dataFilePath);
        }

        public static void InitializeTable(string filePath)
        {
            TransducerSQLiteHelper.InitializeTransducerSQLiteHelper(filePath);
            string[] columns = new string[]{
                "id VARCHAR(34) PRIMARY KEY ON CONFLICT ROLLBACK NOT NULL UNIQUE",
                "name CHAR(16)",
                "OutputType INT(2)",
                "InputType INT(2)",
                "sn CHAR(16)",
                "calibrateDate DATETIME",
                "indateDays INT(2)",
                "nextCalDate DATETIME",
                "note CHAR(16)",
                "binaryData BLOB"
            };
            TransducerSQLiteHelper.CreateTable(tableName, columns);
            TransducerSQLiteHelper.CreateIndexs(tableName, new string[] { "name", "OutputType", "InputType", "calibrateDate", "nextCalDate" });
        }

        public static void AddTransducer(TransducerInfo info)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("id", info.Id.ToString());
            values.Add("name", info.Name);
            values.Add("OutputType", (int)info.OutputType);
            values.Add("InputType", (int)info.InputType);
            values.Add("sn", info.SN);
            values.Add("calibrateDate", info.CalibrateDate.ToString("yyyy-MM-dd HH:mm:ss"));
            values.Add("indateDays", info.IndateDays);
            values.Add("nextCalDate", info.CalibrateDate.AddDays(info.IndateDays).ToString("yyyy-MM-dd HH:mm:ss"));
            values.Add("note", info.Note);
            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.Serialize(ms, info);
                values.Add("binaryData", ms.ToArray());
            }
            TransducerSQLiteHelper.Add(tableName, values);
        }

        /// <summary>
        /// The transducers with this output signal and input kind, in the order they were added.
        /// </summary>
        public static List<TransducerInfo> GetSensorHeaders(OutputType outputType, InputType inputType)
        {
            DataSet ds = TransducerSQLiteHelper.Get(tableName, "OutputType", ((int)outputType).ToString(), "InputType", ((int)inputType).ToString(), true);
            List<TransducerInfo> list = new List<TransducerInfo>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                using (MemoryStream ms = new MemoryStream((byte[])row["binaryData"]))
                {
                    list.Add(Serializer.Deserialize<TransducerInfo>(ms));
                }
            }
            return list;
        }
    }
}
