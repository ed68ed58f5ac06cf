/*
 * Keeps, for each test channel, an array of per-setpoint sample collections in one dictionary
 * guarded by a lock; Margin is a separate four-sided integer holder. InitializeTestData must run
 * first: it rebuilds the dictionary with one DataCollection per running setpoint for every channel
 * key the task's DUT config calls for. AddPoint then routes each sample by its reference and
 * second-probe flags to a key built from the channel name, REFERENCE_SUFFIX and ROOT2_PREFIX.
 * Readers use the same key scheme to fetch cloned loop cells, whole channel arrays or single
 * setpoint collections. CheckDataCount tests whether every setpoint has enough loops, while
 * DeleteTestData and Clear remove data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;

namespace LANTAFEN.Apps.SensorTest
{
    /// <summary>
    /// Four independent integer sides with no validation; the constructor takes them in left, top,
    /// right, bottom order, which differs from the order the fields are declared in.
    /// </summary>
    public class Margin
    {
        private int bottom;
        private int top;
        private int left;
        private int right;

        public int Bottom
        {
            get { return bottom; }
            set { bottom = value; }
        }

        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public int Right
        {
            get { return right; }
            set { right = value; }
        }

        public Margin(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    public class TestData
    {

        #region 追加

        /// <summary>
        /// Keys for the standard reference channels; InitializeTestData adds REF1 for SPRT tasks
        /// only when the fixed-point or comparison condition holds, and adds both names for every
        /// other DUT config.
        /// </summary>
        public static string REF1CHANNEL_NAME = "STANDARDREF1";
        public static string REF2CHANNEL_NAME = "STANDARDREF2";

        /// <summary>
        /// Gets or replaces the stored dictionary itself, not a copy, and access through it does
        /// not take locker.
        /// </summary>
        public Dictionary<string, DataCollection[]> TestsData
        {
            get
            {
                return testData;
            }
            set
            {
                testData = value;
            }
        }

        /// <summary>
        /// Both affixes join with a non-breaking space (U+00A0). For channel id 5 the four SPRT
        /// keys are "5", "5" + suffix, prefix + "5" and prefix + "5" + suffix; every add and get
        /// method rebuilds keys this same way, so changing either affix changes every lookup.
        /// </summary>
        private static string REFERENCE_SUFFIX = string.Format("{0}REF1", '\u00A0');
        private static string ROOT2_PREFIX = string.Format("ROOT2{0}", '\u00A0');


        /// <summary>
        /// Guards testData in the adders, GetLoopData, InitializeTestData, CheckDataCount,
        /// DeleteTestData and Clear; the GetChannelResults and GetTestResult paths read without it.
        /// </summary>
        private object locker = new object();
        private Dictionary<string, DataCollection[]> testData = new Dictionary<string, DataCollection[]>();

        public TestData()
        {

        }


        /// <summary>
        /// Negative setpoint or loop indexes are dropped silently. isRef and isRoot2 choose one of
        /// four keys for the same chName; only the base path can create a missing channel, and the
        /// other three write only into keys InitializeTestData already made.
        /// </summary>
        public void AddPoint(string chName, int setpointIndex, int loopIndex, bool isFirstLoop, DataCell value, bool isRef, bool isRoot2)
        {
            if (setpointIndex >= 0 && loopIndex >= 0)
            {
                if (isRef)
                {
                    if (isRoot2)
                    {
                        AddRefRoot2Point(chName, setpointIndex, loopIndex, isFirstLoop, value);
                    }
                    else
                    {
                        AddRefPoint(chName, setpointIndex, loopIndex, isFirstLoop, value);
                    }
                }
                else
                {
                    if (isRoot2)
                    {
                        AddRoot2Point(chName, setpointIndex, loopIndex, isFirstLoop, value);
                    }
                    else
                    {
                        AddBasePoint(chName, setpointIndex, loopIndex, isFirstLoop, value);
                    }
                }
            }
        }

        private void AddBasePoint(string chName, int setpointIndex, int loopIndex, bool isFirstLoop, DataCell value)
        {
            lock (locker)
            {
                if (!testData.ContainsKey(chName))
                {
                    // Creating a new channel copies the setpoint count, loop count and sample order
                    // of whichever entry enumerates first, so it assumes InitializeTestData has
                    // already filled the store; on an empty store the point is dropped.
                    if (testData.Count == 0)
                    {
                        return;
                    }
                    testData[chName] = testData.Values.ToList()[0].Select(x => new DataCollection(x.LoopCount, x.OrderT)).ToArray();
                }

                // Setpoint indexes past the array are ignored; the upper range of the loop index
                // is left to DataCollection.AddData.
                if (setpointIndex < testData[chName].Length)
                {
                    testData[chName][setpointIndex].AddData(loopIndex, isFirstLoop, value);
                }
            }
        }

        /// <summary>
        /// Writes to sn plus REFERENCE_SUFFIX only if that key exists, and InitializeTestData
        /// creates such keys only for SPRT configs, so in layouts built for other configs reference
        /// points are discarded.
        /// </summary>
        private void AddRefPoint(string sn, int setpointIndex, int loopIndex, bool isFirstLoop, DataCell value)
        {
            var key = string.Format("{0}{1}", sn, REFERENCE_SUFFIX);
            lock (locker)
            {
                //(针对测试任务中 DUT 配置 Reference Channel 的情况)如果配置了 Standard Ref1 Channel 通道则 DataManagerTool 会给该通道添加测试结果
                //此处如果存在通道则必然为测试任务中DUT配置了Reference Channel，目前测试结果存在两套 Reference channel 和 Standard Ref1
                if (testData.ContainsKey(key))
                {
                    if (setpointIndex < testData[key].Length)
                    {
                        testData[key][setpointIndex].AddData(loopIndex, isFirstLoop, value);
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by ROOT2_PREFIX plus sn; since REF1CHANNEL_NAME gets a ROOT2 key in the SPRT
        /// layout, its second-probe samples are kept while its reference-suffixed ones are not.
        /// </summary>
        private void AddRoot2Point(string sn, int setpointIndex, int loopIndex, bool isFirstLoop, DataCell value)
        {
            var key = string.Format("{0}{1}", ROOT2_PREFIX, sn);
            lock (locker)
            {
                if (testData.ContainsKey(key))
                {
                    if (setpointIndex < testData[key].Length)
                    {
                        testData[key][setpointIndex].AddData(loopIndex, isFirstLoop, value);
                    }
                }
            }
        }

        /// <summary>
        /// Needs both affixes, a key that only SPRT test channels receive.
        /// </summary>
        private void AddRefRoot2Point(string sn, int setpointIndex, int loopIndex, bool isFirstLoop, DataCell value)
        {
            var key = string.Format("{0}{1}{2}", ROOT2_PREFIX, sn, REFERENCE_SUFFIX);
            lock (locker)
            {
                if (testData.ContainsKey(key))
                {
                    if (setpointIndex < testData[key].Length)
                    {
                        testData[key][setpointIndex].AddData(loopIndex, isFirstLoop, value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns cell.Clone(), taken while the lock is held, rather than the stored cell; the
        /// result is null when the channel is unknown, the setpoint index is past the array, or the
        /// collection has no cell for that loop.
        /// </summary>
        public DataCell GetLoopData(string chName, int setpointIndex, int loopIndex, bool isFirstLoop)
        {
            DataCell reval = null;
            DataCell cell;
            lock (locker)
            {
                if (testData.ContainsKey(chName))
                {
                    if (setpointIndex < testData[chName].Length)
                    {
                        cell = testData[chName][setpointIndex].GetLoopData(loopIndex, isFirstLoop);
                        if (cell != null)
                        {
                            reval = cell.Clone();
                        }
                    }
                }
            }
            return reval;
        }

        /// <summary>
        /// Discards all earlier data and rebuilds the key set from the task; every key gets
        /// RunningSetpoints.Count collections sized by the task's LoopCount and SampleOrder, so
        /// setpoint indexes elsewhere refer to positions in RunningSetpoints.
        /// </summary>
        public void InitializeTestData(TaskInfo task)
        {
            lock (locker)
            {
                if (testData != null && testData.Count > 0)
                {
                    testData.Clear();
                }
                // A new dictionary replaces the cleared one, so dictionaries or arrays handed out
                // earlier through TestsData or GetChannelResults are not connected to the new
                // store.
                testData = new Dictionary<string, DataCollection[]>();
                List<string> channelNames = new List<string>();
                if (task.Config.TestChannelInfoConfig is SprtDUTConfig)
                {
                    var channelArray = task.Config.TestChannelInfoConfig.RefChannels.ToArray();
                    // && binds tighter than ||, so the standard reference is added when any
                    // setpoint uses FixedPointMethod, or when some setpoint uses ComparisonMethod
                    // and the first reference channel is non-null; channelArray[0] is read only in
                    // that second case.
                    if (task.Config.SetpointsInfo.SetpointsInfo.Find(x => x.TestMethod == SPRTTestMethod.FixedPointMethod) != null || task.Config.SetpointsInfo.SetpointsInfo.Find(x => x.TestMethod == SPRTTestMethod.ComparisonMethod) != null && channelArray[0] != null)
                    {
                        channelNames.Add(REF1CHANNEL_NAME);

                        // The reference temperatures of fixed points and the standard reference
                        // of the comparison method; it also gets a second-probe set, but no
                        // REFERENCE_SUFFIX sets.
                        channelNames.Add(string.Format("{0}{1}", ROOT2_PREFIX, REF1CHANNEL_NAME));
                    }

                    // Each SPRT test channel gets four keys: base, reference, second-probe and
                    // second-probe reference; unlike the other branch, null entries are not
                    // skipped here.
                    foreach (TestChannelInfo channel in task.Config.TestChannelInfoConfig.TestChannelsInfo)
                    {
                        channelNames.Add(channel.Id.ToString());
                        channelNames.Add(string.Format("{0}{1}", channel.Id.ToString(), REFERENCE_SUFFIX));
                        channelNames.Add(string.Format("{0}{1}", ROOT2_PREFIX, channel.Id.ToString()));
                        channelNames.Add(string.Format("{0}{1}{2}", ROOT2_PREFIX, channel.Id.ToString(), REFERENCE_SUFFIX));
                    }
                }            
                else
                {
                    // Non-SPRT layouts get both standard reference names and one plain key per
                    // non-null channel, with no REFERENCE_SUFFIX or ROOT2_PREFIX keys, so only
                    // AddBasePoint stores data for them.
                    channelNames.Add(REF1CHANNEL_NAME);
                    channelNames.Add(REF2CHANNEL_NAME);
                    var allChannels = task.Config.TestChannelInfoConfig.TestChannelsInfo;
                    foreach (var channel in allChannels)
                    {
                        if (channel != null)
                        {
                            channelNames.Add(channel.Id.ToString());
                        }
                    }

	                if (task.Config.TestChannelInfoConfig is RtdDUTConfig)
	                {
						RtdDUTConfig rtdConfig = task.Config.TestChannelInfoConfig as RtdDUTConfig;
				    	// With standard resistance enabled, an RTD task also gets a key named
				    	// after the Ref2 function entity.
				    	if(rtdConfig.EnableStandardRes)
						{
							channelNames.Add(LANTAFEN.Module.Channels.FunctionManager.Entity.Ref2.Name);
						}
	                }
                }

                // Assigning through the indexer means a name listed twice yields one entry instead
                // of an exception.
                foreach (var key in channelNames)
                {
                    // Zero running setpoints gives empty arrays, after which every add and get by
                    // setpoint index finds nothing.
                    testData[key] = new DataCollection[task.RunningSetpoints.Count];
                    for (int i = 0; i < task.RunningSetpoints.Count; i++)
                    {
                        testData[key][i] = new DataCollection(task.Config.TestRunningInfo.LoopCount, task.Config.TestRunningInfo.SampleOrder);
                    }
                }
            }
        }

        /// <summary>
        /// True only when every setpoint in setpoints has at least loopCount cells in the base and
        /// reference collections at its Index, and also in both second-probe collections when
        /// sprtDConfig reports second-probe data for it; any shortfall, missing index or unknown
        /// testUUTGuid gives false. Example: with loopCount 3, a setpoint at Index 1 holding 3 base
        /// cells and 2 reference cells returns false.
        /// </summary>
        public bool CheckDataCount(string testUUTGuid, SetpointsList setpoints, int loopCount,SprtDUTConfig sprtDConfig)
        {
            // This key check runs before the lock is taken.
            if (testData.ContainsKey(testUUTGuid))
            {
                lock (locker)
                {
                    var baseChannelResults = GetChannelResults(testUUTGuid, false, false);// 如果为双探头配置 DataCollection 数组为数据添加的次数，以非双探头配置为参考不带有root2的基本都为一个值；
                    var refChannelResults = GetChannelResults(testUUTGuid, true, false);

                    var baseRoot2ChannelResults = GetChannelResults(testUUTGuid, false, true);
                    var refRoot2ChannelResults = GetChannelResults(testUUTGuid, true, true);

                    // The base and reference arrays must be non-empty before any setpoint is
                    // looked at; a non-SPRT layout has no reference key, so the result there is
                    // false.
                    if (baseChannelResults == null || baseChannelResults.Length == 0 || refChannelResults == null || refChannelResults.Length == 0)
                    {
                        return false;
                    }
                    // Setpoints are matched by info.Index, not by their position in the list.
                    foreach (var info in setpoints.SetpointsInfo)
                    {
                        if (sprtDConfig.IsCurrentSetpointWithRoot2Data(info, setpoints))
                        {
                            // Second-probe arrays are demanded only for setpoints flagged by
                            // IsCurrentSetpointWithRoot2Data; all other setpoints get the
                            // two-array check below.
                            if (baseRoot2ChannelResults == null || baseRoot2ChannelResults.Length == 0|| refRoot2ChannelResults == null || refRoot2ChannelResults.Length == 0)
                            {
                                return false;
                            }

                            if (baseChannelResults.Length > info.Index && refChannelResults.Length > info.Index && baseRoot2ChannelResults.Length > info.Index && refRoot2ChannelResults.Length > info.Index)
                            {
                                var baseResult = baseChannelResults[info.Index].GetAllDataCell();
                                var refResult = refChannelResults[info.Index].GetAllDataCell();
                                var baseRoot2Result = baseRoot2ChannelResults[info.Index].GetAllDataCell();
                                var refRoot2Result = refRoot2ChannelResults[info.Index].GetAllDataCell();
                                if (baseResult != null && baseResult.Length >= loopCount && refResult != null && refResult.Length >= loopCount && baseRoot2Result!=null && baseRoot2Result.Length>=loopCount && refRoot2Result!=null&& refRoot2Result.Length>=loopCount)
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (baseChannelResults.Length > info.Index && refChannelResults.Length > info.Index)
                            {
                                var baseResult = baseChannelResults[info.Index].GetAllDataCell();
                                var refResult = refChannelResults[info.Index].GetAllDataCell();

                                if (baseResult != null && baseResult.Length >= loopCount && refResult != null && refResult.Length >= loopCount)
                                {
                                    continue;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }


                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes one loop of one setpoint from every channel at once, including reference and
        /// second-probe keys, and skips channels whose arrays are too short; how an absent loop is
        /// handled is up to DataCollection.Remove.
        /// </summary>
        public void DeleteTestData(int setpointIndex, int loopIndex)
        {
            lock (locker)
            {
                foreach (var node in testData)
                {
                    if (setpointIndex < node.Value.Length)
                    {
                        node.Value[setpointIndex].Remove(loopIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the store empty rather than reshaped, so AddBasePoint drops points until
        /// InitializeTestData runs again.
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                testData.Clear();
            }
        }

        /// <summary>
        /// Builds the key as the add methods do: ref and root give prefix + guid + suffix, ref
        /// alone gives guid + suffix, root alone gives prefix + guid, and neither gives the bare
        /// guid. It returns the stored array, not a copy, and reads without the lock.
        /// </summary>
        public DataCollection[] GetChannelResults(string uutGuid, bool isRef, bool isRoot)
        {
            var key = uutGuid;
            if (isRef)
            {
                if (isRoot)
                {
                    key = string.Format("{0}{1}{2}", ROOT2_PREFIX, uutGuid, REFERENCE_SUFFIX);
                }
                else
                { 
                    key = string.Format("{0}{1}", uutGuid, REFERENCE_SUFFIX);
                }
            }
            else
            {
                if (isRoot)
                {
                    key = string.Format("{0}{1}", ROOT2_PREFIX, uutGuid);
                }
            }
            return GetChannelResults(key);
        }

        /// <summary>
        /// Unknown keys give a new empty array, never null.
        /// </summary>
        private DataCollection[] GetChannelResults(string chName)
        {
            if (testData.ContainsKey(chName)) return testData[chName];
            return new DataCollection[0];
        }

        /// <summary>
        /// Applies the same four-way key choice as GetChannelResults to a single setpoint and
        /// returns the stored DataCollection itself, or null when the key is missing or spIndex is
        /// past the array; no lock is taken.
        /// </summary>
        public DataCollection GetTestResult(string sn, int setPointIndex, bool isRef, bool isRoot2)
        {
            if (isRef)
            {
                if (isRoot2)
                {
                    return GetTestRefRoot2Result(sn, setPointIndex);
                }
                else
                {
                    return GetTestRefResult(sn, setPointIndex);
                }
            }
            else
            {
                if (isRoot2)
                {
                    return GetTestRoot2Result(sn, setPointIndex);
                }
                else
                {
                    return GetTestBaseResult(sn, setPointIndex);
                }
            }
        }

        /// <summary>
        /// The base key is sn as given, with no affix.
        /// </summary>
        private DataCollection GetTestBaseResult(string sn, int spIndex)
        {
            if (testData.ContainsKey(sn))
            {
                var temp = testData[sn];
                if (spIndex < temp.Length)
                {
                    return temp[spIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// 获得该通道参考数据
        /// </summary>
        /// <param name="sn">产品序列号</param>
        /// <param name="spIndex">采样点索引</param>
        /// <returns>DataCollection</returns>
        private DataCollection GetTestRefResult(string sn, int spIndex)
        {
            var key = string.Format("{0}{1}", sn, REFERENCE_SUFFIX);
            if (testData.ContainsKey(key))
            {
                var temp = testData[key];
                if (spIndex < temp.Length)
                {
                    return temp[spIndex];
                }
            }
            return null;
        }

        private DataCollection GetTestRoot2Result(string sn, int spIndex)
        {
            var key = string.Format("{0}{1}", ROOT2_PREFIX, sn);
            if (testData.ContainsKey(key))
            {
                var temp = testData[key];
                if (spIndex < temp.Length)
                {
                    return temp[spIndex];
                }
            }
            return null;
        }

        private DataCollection GetTestRefRoot2Result(string sn, int spIndex)
        {
            var key = string.Format("{0}{1}{2}", ROOT2_PREFIX, sn, REFERENCE_SUFFIX);
            if (testData.ContainsKey(key))
            {
                var temp = testData[key];
                if (spIndex < temp.Length)
                {
                    return temp[spIndex];
                }
            }
            return null;
        }
        #endregion
    }
}
