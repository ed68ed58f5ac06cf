using System;
using System.Collections.Generic;
using System.IO;
using LANTAFEN.DataManager;
using ProtoBuf;
using Xunit;

namespace LANTAFEN.Tests.UI
{
    /// <summary>
    /// Saved results as the task list and the remote commands read their names and search them.
    /// </summary>
    public class ResultFilesTests
    {
        [Theory]
        [InlineData("6_Bath_A_3_ops_19_2024-01-31-08-05-09", true, "Bath_A", "ops")]   // '_' inside a name
        [InlineData("0__3_ops_19_2024-01-31-08-05-09", true, "", "ops")]
        [InlineData("6_Bath_A_3_ops_19_2024-01-31", false, null, null)]                  // time cut short
        [InlineData("9_Bath_A_3_ops_19_2024-01-31-08-05-09", false, null, null)]         // length past the name
        public void ConfigFileName_GivesNameCreatorAndTime(string fileName, bool valid, string name, string creator)
        {
            string configName, configCreator;
            DateTime time;

            Assert.Equal(valid, FileResultItem.ResolveFileInfo(fileName, out configName, out configCreator, out time));
            if (valid)
            {
                Assert.Equal(name, configName);
                Assert.Equal(creator, configCreator);
                Assert.Equal(new DateTime(2024, 1, 31, 8, 5, 9), time);
            }
        }

        [Fact]
        public void ResultFileName_GivesSnOperatorTimeAndChannel()
        {
            FileResultItem item = new FileResultItem();

            Assert.True(FileResultItem.GetFileInfo(@"\Storage_Card\ApplicationData\SensorTest\x\4_A_01_2_Li_19_2024-01-31-08-05-09_101.pb", ref item));
            Assert.Equal("A_01", item.Name);
            Assert.Equal("Li", item.Creator);
            Assert.Equal("101", item.Channel);
            Assert.Equal(new DateTime(2024, 1, 31, 8, 5, 9), item.Time);
        }

        [Fact]
        public void RemoteSearch_DecodesTheSensorConditionAndKeepsTheMatchingFolders()
        {
            List<FileResultItem> folders = new List<FileResultItem>();
            foreach (string name in new[] { "RTD_5_Bath1_3_ops_19_2024-01-31-08-05-09", "RTD_5_Oven2_3_ops_19_2024-02-01-08-05-09", "RTD_x" })
            {
                FileResultItem item = new FileResultItem();
                if (FileResultItem.GetDirectoryInfo(name, ref item))
                    folders.Add(item);
            }
            byte[] request;
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize<AppsSearchCondition>(stream, new SensorSearchCondition { Name = "bath", From = new DateTime(2024, 1, 1) });
                request = stream.ToArray();
            }

            SensorSearchCondition condition = AppsSearchCondition.DeserializeSearchCondition(request) as SensorSearchCondition;
            List<FileResultItem> found = SensorSearchCondition.SensorConfromedSearching(folders, condition);

            Assert.Equal(2, folders.Count);
            FileResultItem match = Assert.Single(found);
            Assert.Equal("RTD", match.TestType);
            Assert.Equal("Bath1", match.Name);
        }
    }
}
