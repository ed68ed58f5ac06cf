namespace LANTAFEN.Core
{
    /// <summary>
    /// Unkown is -1 so a default-initialised value (0) means UniversalVersion, not unknown.
    /// </summary>
    public enum LANTAFENCategory
    {
        /// <summary>
        /// 未知型号
        /// </summary>
        Unkown = -1,
        /// <summary>
        /// 业界版本 [通用型]
        /// </summary>
        UniversalVersion,
        /// <summary>
        /// 简约版本
        /// </summary>
        SimplifiedVerison,
        /// <summary>
        /// 3200H
        /// </summary>
        ConST685_H,
        /// <summary>
        /// T209V
        /// </summary>
        T209V,
    }
}
