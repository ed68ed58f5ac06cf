namespace LANTAFEN.Apps.SensorTest.ConfigNew
{
    /// <summary>
    /// Values are explicit, and DUTArrange stands apart from the sequential 0–4 steps.
    /// </summary>
    internal enum TestStep
    {
        /// <summary>
        /// 选择标准器件
        /// </summary>
        SelectRef = 0,

        /// <summary>
        /// 选择待测器件
        /// </summary>
        SelectDUT = 1,

        /// <summary>
        /// 测试点编辑
        /// </summary>
        SetpointsEdit = 2,

        /// <summary>
        /// 测试进度信息
        /// </summary>
        TestRunningInfo = 3,

        /// <summary>
        /// 测试结果
        /// </summary>
        TestInfo = 4,

        /// <summary>
        /// Step for arranging devices under test.
        /// </summary>
        DUTArrange = 10,
    }
}
