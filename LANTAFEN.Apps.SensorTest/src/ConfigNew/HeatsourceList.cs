/*
 * Keeps the list of heat sources and, for each source, the indexes of the setpoints it serves.
 * UpdateHeatSourceInfo rebuilds the list from a map of setpoint index to source.
 * UpdateHeatSourceSetpoints keeps the existing sources and only recomputes their index arrays from
 * setpoint records that name the source's id. Lookups by string compare the Guid's string form
 * case-insensitively, so an id written in upper case still matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    public class HeatSourceList
    {
        private List<HeatSourceInfo> _heatSourcesInfo;
        public List<HeatSourceInfo> HeatSourcesInfo { get { return _heatSourcesInfo; } set { _heatSourcesInfo = value; } }

        public HeatSourceList()
        {
            this.HeatSourcesInfo = new List<HeatSourceInfo>();
        }

        /// <summary>
        /// Groups the map entries by source id. The first instance seen for an id stands for the
        /// whole group and gets every key of that id as its index array. Example: {1: A, 2: B, 3:
        /// A2}, where A and A2 share an id, gives A with [1, 3] and B with [2]. Null values are
        /// skipped, and the passed-in objects are modified rather than copied.
        /// </summary>
        public void UpdateHeatSourceInfo(Dictionary<int, HeatSourceInfo> sources)
        {
            Dictionary<string, List<int>> dictProfileSetpoints = new Dictionary<string, List<int>>();
            Dictionary<string, HeatSourceInfo> dictProfileInfo = new Dictionary<string, HeatSourceInfo>();

            foreach (KeyValuePair<int, HeatSourceInfo> kvpHs in sources)
            {
                if (kvpHs.Value != null)
                {
                    string id = kvpHs.Value.Id.ToString();

                    if (!dictProfileSetpoints.ContainsKey(id))
                    {
                        dictProfileSetpoints[id] = new List<int>();
                    }
                    dictProfileSetpoints[id].Add(kvpHs.Key);

                    if (!dictProfileInfo.ContainsKey(id))
                    {
                        dictProfileInfo[id] = kvpHs.Value;
                    }
                }
            }

            HeatSourcesInfo.Clear();

            foreach (KeyValuePair<string, List<int>> kvpProfile in dictProfileSetpoints)
            {
                HeatSourceInfo hsInfo = dictProfileInfo[kvpProfile.Key];
                hsInfo.SetpointIndexList = kvpProfile.Value.ToArray();

                HeatSourcesInfo.Add(hsInfo);
            }
        }

        public void UpdateHeatSourceSetpoints(List<SetpointInfo> setpoints)
        {
            foreach (HeatSourceInfo hsInfo in this.HeatSourcesInfo)
            {
                List<int> indexList = new List<int>();

                foreach (SetpointInfo setpoint in setpoints)
                {
                    if (setpoint.RelationTempSource.Equals(hsInfo.Id.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        indexList.Add(setpoint.Index);
                    }
                }
                // A source that no setpoint refers to ends up with an empty array, not null.
                hsInfo.SetpointIndexList = indexList.ToArray();
            }
        }

        public HeatSourceInfo GetHeatSource(string id)
        {
            // Returns null when no source matches.
            HeatSourceInfo profile = this.HeatSourcesInfo.Find(delegate(HeatSourceInfo x) { return x.Id.ToString().Equals(id, StringComparison.OrdinalIgnoreCase); });
            return profile;
        }

        public HeatSourceInfo GetHeatSource(Guid id)
        {
            HeatSourceInfo profile = this.HeatSourcesInfo.Find(delegate(HeatSourceInfo x) { return x.Id == id; });
            return profile;
        }

        /// <summary>
        /// Only the list is new. Both lists hold the same HeatSourceInfo objects, so updating
        /// setpoint arrays through one list shows in the other.
        /// </summary>
        public HeatSourceList Clone()
        {
            List<HeatSourceInfo> list = new List<HeatSourceInfo>();
            list.AddRange(this.HeatSourcesInfo);
            HeatSourceList newHeatSourceList = new HeatSourceList()
            {
                HeatSourcesInfo = list
            };
            return newHeatSourceList;
        }
    }
}
