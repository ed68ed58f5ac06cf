using System.Collections.Generic;

namespace LANTAFEN.TempControllers.DataAccess
{
    public static class ControllerInfoManager
    {
        /// <summary>
        /// count stored heat sources from offset.
        /// </summary>
        public static List<ControllerInfo> Load(int offset, int count)
        {
            return ControllerTable.LoadBinaryData(offset, count).ConvertAll(x => new ControllerInfo(x));
        }
    }
}
