/*
 * Holds the old-format list of heat sources and converts it into the ConfigNew list type. The
 * constructor starts with an empty list, and the public setter can replace it with any list, null
 * included. PraseNewInfo reads that same backing list and builds one new entry per old entry.
 */
namespace LANTAFEN.Apps.SensorTest.Config
{
    using System.Collections.Generic;
    
    public class HeatSourceList
    {
        /// <summary>
        /// PraseNewInfo reads this field directly, so it converts whatever list the setter last
        /// stored.
        /// </summary>
        private List<HeatSourceInfo> _heatSourcesInfo;

        public List<HeatSourceInfo> HeatSourcesInfo
        {
            get { return _heatSourcesInfo; }
            set { _heatSourcesInfo = value; }
        }

        public HeatSourceList()
        {
            // Because the list starts empty, converting a fresh instance yields an empty ConfigNew
            // list rather than failing.
            HeatSourcesInfo = new List<HeatSourceInfo>();
        }

        /// <summary>
        /// Copies each heat source into the newer ConfigNew format. SetpointIndexList is assigned
        /// by reference, not duplicated, so both objects share the same list. Fields not listed
        /// take ConfigNew defaults.
        /// </summary>
        public LANTAFEN.Apps.SensorTest.ConfigNew.HeatSourceList PraseNewInfo()
        {
            LANTAFEN.Apps.SensorTest.ConfigNew.HeatSourceList newInfo=new ConfigNew.HeatSourceList() {HeatSourcesInfo = new List<ConfigNew.HeatSourceInfo>()};
            // If the list was set to null, this loop throws NullReferenceException. Order is kept:
            // three old entries become three new entries in the same order.
            foreach (var hInfo in _heatSourcesInfo)
            {
                LANTAFEN.Apps.SensorTest.ConfigNew.HeatSourceInfo newHsInfo=new ConfigNew.HeatSourceInfo()
                                                                           {
                                                                               Id=hInfo.Id,
                                                                               Name=hInfo.Name,
                                                                               SN =hInfo.SN,
                                                                               RangeText=hInfo.RangeText,
                                                                               SetpointIndexList=hInfo.SetpointIndexList,
                                                                               SetTargetAfterTest=hInfo.SetTargetAfterTest,
                                                                           };
                newInfo.HeatSourcesInfo.Add(newHsInfo);
            }
            return newInfo;
        }
    }
}
