using System;
using System.IO;
using System.Linq;
using LANTAFEN.Apps.AppBase;
using LANTAFEN.Apps.SensorTest;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.DataManager;
using LANTAFEN.Tests.SensorTest;
using Newtonsoft.Json;
using ProtoBuf;
using SelreFen.Application.Core;
using SelreFen.CRC;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace LANTAFEN.Tests.Remote
{
    /// <summary>
    /// The sensor-test application's remote commands, sent through ScpiListener with its command
    /// table, on results its own save wrote; and its factory restore as the host calls it.
    /// </summary>
    [Collection("WinForms")]
    public class RemoteCommandsTests
    {
        private static string Base64(SensorSearchCondition condition)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize<AppsSearchCondition>(stream, condition);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        [Fact]
        public void CountListAndSearch_FindTheResultFolderAndFilesTheAppSaved()
        {
            using (SavedResults saved = new SavedResults())
            {
                string folder = saved.Save("Bath run");

                Assert.Equal("1", saved.Send("TDAT:COUN:SE?"));
                Assert.Equal("2", saved.Send("APPL:TDAT:COUN:SE? \"" + folder + "\""));
                FileResultItem task = JsonConvert.DeserializeObject<FileResultItem[]>(saved.Send("JSON:TDIN:SE? 1,10")).Single();
                Assert.Equal(new[] { folder, "RTD", "Bath run", "ann" }, new[] { task.FileName, task.TestType, task.Name, task.Creator });
                FileResultItem[] files = JsonConvert.DeserializeObject<FileResultItem[]>(saved.Send("JSON:TDIN:SE? 1,10,\"" + folder + "\""));
                Assert.Equal(new[] { "DUT-1", "DUT-2" }, files.Select(x => x.Name).OrderBy(x => x));
                Assert.All(files, x => Assert.Equal("bob", x.Creator));
                Assert.Single(JsonConvert.DeserializeObject<FileResultItem[]>(saved.Send("JSON:TDIN:SE? 2,10,\"" + folder + "\"")));

                FileResultItem found = JsonConvert.DeserializeObject<FileResultItem[]>(
                    saved.Send("SEAR:JSON:TDIN:SE? \"" + Base64(new SensorSearchCondition { Name = "bath", Creator = "ANN", From = DateTime.Now.AddHours(-1) }) + "\"")).Single();
                Assert.Equal(folder, found.FileName);
                Assert.Equal("[]", saved.Send("SEAR:JSON:TDIN:SE? \"" + Base64(new SensorSearchCondition { Name = "oven" }) + "\""));
                Assert.Equal("0,\"No error\"", ScpiListener.Entity.GetItemFromErrorQueue());
            }
        }

        [Fact]
        public void PbFetch_GivesTheSavedModelsWithTheirCrc_AndDeleteRemovesAFileThenTheFolder()
        {
            using (SavedResults saved = new SavedResults())
            {
                string folder = saved.Save("pb");
                string file = Directory.GetFiles(saved.SaveFolder + folder, "*.pb").Select(Path.GetFileName).OrderBy(x => x).First();

                string[] one = saved.Send("PB:TDAT:SE? \"" + folder + "\",\"" + file + "\"").Split(',');
                string[] all = saved.Send("PB:TDAT:SE? \"" + folder + "\"").Split(new[] { "\",\"" }, StringSplitOptions.None);

                Assert.Equal(3, one.Length);
                Assert.Equal("SEPBDataSaveModel", one[0]);
                byte[] pb = Convert.FromBase64String(one[1].Trim('"'));
                Assert.Equal(File.ReadAllBytes(saved.SaveFolder + folder + "/" + file), pb);
                Assert.Equal(((ushort)new CRCEntity(CRCCoding.Cycle).Sum(pb)).ToString(), one[2].Trim('"'));
                SEPBDataSaveModel model = Serializer.Deserialize<SEPBDataSaveModel>(new MemoryStream(pb));
                Assert.Equal(new[] { "DUT-1", "bob" }, new[] { model.UUTSensorSN, model.Operator });
                Assert.Equal(file, model.PBFileName);
                // Without a file: every .pb of the folder, blobs and CRCs each in one quoted list.
                Assert.Equal(2, all.Length);
                Assert.Equal(2, all[0].Split(',').Length - 1);
                Assert.Equal(2, all[1].Split(',').Length);

                Assert.Equal("True", saved.Send("DEL:TDAT:SE \"" + folder + "\",\"" + file + "\""));
                Assert.Equal("1", saved.Send("TDAT:COUN:SE? \"" + folder + "\""));
                Assert.Equal("True", saved.Send("DELETE:APPL:TDAT:SE \"" + folder + "\""));
                Assert.Equal("0", saved.Send("TDAT:COUN:SE?"));
            }
        }

        [Fact]
        public void Delete_WithNoFolderAndNoFile_IsRefused_AndTheResultsStay()
        {
            using (SavedResults saved = new SavedResults())
            {
                saved.Save("kept");

                Assert.Equal("False", saved.Send("DEL:TDAT:SE \"\""));
                Assert.Equal("1", saved.Send("TDAT:COUN:SE?"));
            }
        }

        /// <summary>
        /// A missing file, a bad page or a bad Base64: nothing (or False) is answered, the
        /// handler's error (none for a bad Base64) is queued, and the next command is answered.
        /// </summary>
        [Theory]
        [InlineData("PB:TDAT:SE? \"{0}\",\"none.pb\"", "-256,\"File name not found;")]
        [InlineData("DEL:TDAT:SE \"{0}\",\"none.pb\"", "-256,\"File name not found;")]
        [InlineData("JSON:TDIN:SE? -1,10", "-220,\"Parameter error;")]
        [InlineData("SEAR:JSON:TDIN:SE? \"not*base64\"", "0,\"No error\"")]
        public void BadRequest_QueuesTheHandlersError_AndTheNextCommandIsAnswered(string line, string error)
        {
            using (SavedResults saved = new SavedResults())
            {
                string folder = saved.Save("errors");

                string reply = saved.Send(string.Format(line, folder));

                Assert.True(reply == "" || reply == "False", reply);
                Assert.StartsWith(error, ScpiListener.Entity.GetItemFromErrorQueue());
                Assert.Equal("2", saved.Send("TDAT:COUN:SE? \"" + folder + "\""));
            }
        }

        [Theory]
        [InlineData(Roles.User, true)]
        [InlineData(Roles.ADMIN, false)]
        public void FactoryRestore_RemovesTempDataAndTaskConfigs_AndSavedResultsOnlyForAdmin(Roles role, bool resultsKept)
        {
            using (SavedResults saved = new SavedResults())
            {
                saved.Save("restore");
                SensorTestAppTests.SaveTask("restore task", "ann", LANTAFEN.Apps.SensorTest.Enum.TestSensorType.RTD);
                Assert.True(DataStorageHelper.Entity.WriteTempReadingData("restore", new TestData()));

                ApplicationBase app = new SensorTestApp();
                app.FactoryRestore(role);

                Assert.False(Directory.Exists(saved.TempFolder));
                Assert.False(Directory.Exists(SensorTestAppTests.TaskFolder));
                Assert.Equal(resultsKept, Directory.Exists(saved.SaveFolder));
            }
        }
    }
}
