namespace LANTAFEN.Resources.Properties {
    using System;
    
    
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "11.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LANTAFEN.Resources.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   为所有资源查找重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 Name 的本地化字符串。
        /// </summary>
        internal static string Lang_Name {
            get {
                return ResourceManager.GetString("Lang_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Application 的本地化字符串。
        /// </summary>
        internal static string MainMenu_Application {
            get {
                return ResourceManager.GetString("MainMenu_Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ConnectionTest 的本地化字符串。
        /// </summary>
        internal static string MainMenu_ConnectionTest {
            get {
                return ResourceManager.GetString("MainMenu_ConnectionTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DAQ 的本地化字符串。
        /// </summary>
        internal static string MainMenu_DAQ {
            get {
                return ResourceManager.GetString("MainMenu_DAQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DMM 的本地化字符串。
        /// </summary>
        internal static string MainMenu_DMM {
            get {
                return ResourceManager.GetString("MainMenu_DMM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Dual Thermometer 的本地化字符串。
        /// </summary>
        internal static string MainMenu_DualThermometer {
            get {
                return ResourceManager.GetString("MainMenu_DualThermometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FieldTest 的本地化字符串。
        /// </summary>
        internal static string MainMenu_FieldTest {
            get {
                return ResourceManager.GetString("MainMenu_FieldTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SensorCalibration 的本地化字符串。
        /// </summary>
        internal static string MainMenu_SensorCalibration {
            get {
                return ResourceManager.GetString("MainMenu_SensorCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Setup 的本地化字符串。
        /// </summary>
        internal static string MainMenu_Setup {
            get {
                return ResourceManager.GetString("MainMenu_Setup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SingleMeasurement 的本地化字符串。
        /// </summary>
        internal static string MainMenu_SingleMeasurement {
            get {
                return ResourceManager.GetString("MainMenu_SingleMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Exit To WinCE 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN__ExitToWinCE {
            get {
                return ResourceManager.GetString("LANTAFEN__ExitToWinCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Application 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Application {
            get {
                return ResourceManager.GetString("LANTAFEN_Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 AutoRange 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_AutoRange {
            get {
                return ResourceManager.GetString("LANTAFEN_AutoRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Cal Date :  的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_CalDate {
            get {
                return ResourceManager.GetString("LANTAFEN_CalDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Cal Point 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_CalPoint {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_CalPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Current Value 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_CurrentValue {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_CurrentValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Function Type 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_FunctionType {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_FunctionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Measured Value 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_MeasuredValue {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_MeasuredValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Are you sure you want to abort the calibration? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Msg_AskAbort {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Msg_AskAbort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Are you sure you want to restore the calibration? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Msg_AskResotre {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Msg_AskResotre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Would you like to save the calibration? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Msg_AskToSave {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Msg_AskToSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Restore the calibration successfully. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Msg_ResotreSuccess {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Msg_ResotreSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Restore the calibration failed. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Msg_RestoreFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Msg_RestoreFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Save the calibration failed. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Msg_SaveFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Msg_SaveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Save the R0 calibration failed of sensor. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Msg_SaveR0Failed {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Msg_SaveR0Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Incorrect input. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_NotNumber {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_NotNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Password 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Password {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Range 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Range {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Cal Restore 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Restore {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sensor 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Sensor {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Sensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Standard Value 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_StandardValue {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_StandardValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Cal Touch 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Calibration_Touch {
            get {
                return ResourceManager.GetString("LANTAFEN_Calibration_Touch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Cancel 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Cancel {
            get {
                return ResourceManager.GetString("LANTAFEN_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Copy to Others 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Channel_CopyToOhers_Title {
            get {
                return ResourceManager.GetString("LANTAFEN_Channel_CopyToOhers_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Copy To Others 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Channel_CopyToOthers {
            get {
                return ResourceManager.GetString("LANTAFEN_Channel_CopyToOthers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Copy To This 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Channel_CopyToThis {
            get {
                return ResourceManager.GetString("LANTAFEN_Channel_CopyToThis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Copy to this 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Channel_CopyToThis_Title {
            get {
                return ResourceManager.GetString("LANTAFEN_Channel_CopyToThis_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Function conflict. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Channel_FunctionConflict {
            get {
                return ResourceManager.GetString("LANTAFEN_Channel_FunctionConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Wire conflict. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Channel_WireConflict {
            get {
                return ResourceManager.GetString("LANTAFEN_Channel_WireConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Info. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelMenu_Info {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelMenu_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Scan 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelMenu_Scan {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelMenu_Scan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Settings 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelMenu_Settings {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelMenu_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Single 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelMenu_Single {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelMenu_Single", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Loading. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSetting_Loading {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSetting_Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 No Selected 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSetting_NoSelected {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSetting_NoSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Occupied 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSetting_Occupied {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSetting_Occupied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Are you sure to apply it? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSolution_Apply_Query {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSolution_Apply_Query", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Create 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSolution_Create {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSolution_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Delete 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSolution_Delete {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSolution_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Are you sure to delete {0}? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSolution_Delete_Query {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSolution_Delete_Query", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Solution Name is empty. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSolution_Name_Required {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSolution_Name_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Are you sure to replace {0}? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSolution_Replace_Query {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSolution_Replace_Query", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Are you sure to save it? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_ChannelSolution_Save_Query {
            get {
                return ResourceManager.GetString("LANTAFEN_ChannelSolution_Save_Query", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Check 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Check {
            get {
                return ResourceManager.GetString("LANTAFEN_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Bluetooth 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Communication_Bluetooth {
            get {
                return ResourceManager.GetString("LANTAFEN_Communication_Bluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ethernet 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Communication_Ethernet {
            get {
                return ResourceManager.GetString("LANTAFEN_Communication_Ethernet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 WiFi 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Communication_Wlan {
            get {
                return ResourceManager.GetString("LANTAFEN_Communication_Wlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IP Address 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_Connection_IPAddress {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_Connection_IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 COM Port 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_Connection_Port {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_Connection_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Connection Type 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_Connection_Type {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_Connection_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Connection Settings 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_ConnectionSettings {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_ConnectionSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Controller Settings 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_ControlSettings {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_ControlSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Controller Model 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_Model {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Resolution 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_Resolution {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Stability Time 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_StabilityTime {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_StabilityTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Stability Tolerance 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_StabilityTolerance {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_StabilityTolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Target Tolerance 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Controller_TargetTolerance {
            get {
                return ResourceManager.GetString("LANTAFEN_Controller_TargetTolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Custom 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Custom {
            get {
                return ResourceManager.GetString("LANTAFEN_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Add 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_DataAcquisition_Add {
            get {
                return ResourceManager.GetString("LANTAFEN_DataAcquisition_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Insert 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_DataAcquisition_Insert {
            get {
                return ResourceManager.GetString("LANTAFEN_DataAcquisition_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 No channels are scanning. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_DataAcquisition_MsgNoScanningChannels {
            get {
                return ResourceManager.GetString("LANTAFEN_DataAcquisition_MsgNoScanningChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Optional Channel 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_DataAcquisition_OptionalChannel {
            get {
                return ResourceManager.GetString("LANTAFEN_DataAcquisition_OptionalChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Remove 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_DataAcquisition_Remove {
            get {
                return ResourceManager.GetString("LANTAFEN_DataAcquisition_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Selected Channel 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_DataAcquisition_SelectedChannel {
            get {
                return ResourceManager.GetString("LANTAFEN_DataAcquisition_SelectedChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Edit 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Edit {
            get {
                return ResourceManager.GetString("LANTAFEN_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Address Type: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_AddressType {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_AddressType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DHCP 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_DHCP {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_DHCP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Gateway: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_Gateway {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_Gateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IP: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_IP {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_IP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Manual 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_Manual {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_Manual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Address: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_PhysicalAddress {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_PhysicalAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Port: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_Port {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Subnet Mask: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ethernet_SubnetMask {
            get {
                return ResourceManager.GetString("LANTAFEN_Ethernet_SubnetMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Password 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_FactoryReset_Password {
            get {
                return ResourceManager.GetString("LANTAFEN_FactoryReset_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Status of interface Meter: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Information_Electricity {
            get {
                return ResourceManager.GetString("LANTAFEN_Information_Electricity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Host information: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Information_Host {
            get {
                return ResourceManager.GetString("LANTAFEN_Information_Host", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Main information: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Information_Main {
            get {
                return ResourceManager.GetString("LANTAFEN_Information_Main", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Status of interface System version: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Information_SystemVersion {
            get {
                return ResourceManager.GetString("LANTAFEN_Information_SystemVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Status of interface WLAN: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Information_WIFI {
            get {
                return ResourceManager.GetString("LANTAFEN_Information_WIFI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Lock 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Lock {
            get {
                return ResourceManager.GetString("LANTAFEN_Lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Are you sure to factory reset? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_AskToFactoryReset {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_AskToFactoryReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Meter is not initialized. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_ElectricityException {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_ElectricityException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 0: Unconnected. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_ElectricityException0 {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_ElectricityException0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 1: Initializing. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_ElectricityException1 {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_ElectricityException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 2: Normal. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_ElectricityException2 {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_ElectricityException2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 3: Fail. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_ElectricityException3 {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_ElectricityException3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 4: Processing a warning. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_ElectricityException4 {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_ElectricityException4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 5: Processing an error. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_ElectricityException5 {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_ElectricityException5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Factory reset 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_FactoryReset_Title {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_FactoryReset_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IO control Initialize failed . 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Msg_GPIOInitializeFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_Msg_GPIOInitializeFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 New 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_New {
            get {
                return ResourceManager.GetString("LANTAFEN_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 No 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_No {
            get {
                return ResourceManager.GetString("LANTAFEN_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Normal 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Normal {
            get {
                return ResourceManager.GetString("LANTAFEN_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Note 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Note {
            get {
                return ResourceManager.GetString("LANTAFEN_Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Notification Center 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_NotificationCenter {
            get {
                return ResourceManager.GetString("LANTAFEN_NotificationCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0} / {1} 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Numeric_Pages {
            get {
                return ResourceManager.GetString("LANTAFEN_Numeric_Pages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Off 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Off {
            get {
                return ResourceManager.GetString("LANTAFEN_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Ok 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Ok {
            get {
                return ResourceManager.GetString("LANTAFEN_Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 On 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_On {
            get {
                return ResourceManager.GetString("LANTAFEN_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Other 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Other {
            get {
                return ResourceManager.GetString("LANTAFEN_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Page Down 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_PageDown {
            get {
                return ResourceManager.GetString("LANTAFEN_PageDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Page Up 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_PageUp {
            get {
                return ResourceManager.GetString("LANTAFEN_PageUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Alarm 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Alarm {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Room Temperature 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_CJCType {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_CJCType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CompensateInterval 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_CompensateInterval {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_CompensateInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Delay 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Delay {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Delay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Enabled 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Enabled {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Function 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Function {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 High Resistance 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_HighResitance {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_HighResitance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Label 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Label {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 m:x+b 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_MXB {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_MXB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Open Circuit Detect 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_OpenCircuitDetect {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_OpenCircuitDetect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Range 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Range {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Type 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Type {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Unit 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Unit {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Wire 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Param_Wire {
            get {
                return ResourceManager.GetString("LANTAFEN_Param_Wire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Password 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Password {
            get {
                return ResourceManager.GetString("LANTAFEN_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Brightness 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Personalization_Brightness {
            get {
                return ResourceManager.GetString("LANTAFEN_Personalization_Brightness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Fast 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_SampleRate_Fast {
            get {
                return ResourceManager.GetString("LANTAFEN_SampleRate_Fast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Medium 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_SampleRate_Medium {
            get {
                return ResourceManager.GetString("LANTAFEN_SampleRate_Medium", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Slow 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_SampleRate_Slow {
            get {
                return ResourceManager.GetString("LANTAFEN_SampleRate_Slow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Scan Count 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_Count {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Scan Interval 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_Interval {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Integration Time 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_NPLC {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_NPLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Record 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_Record {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_Record", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Type 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_TrggerType {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_TrggerType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Alarm 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_Trigger_Alarm {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_Trigger_Alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Trigger 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_Trigger_External {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_Trigger_External", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Manual 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_Trigger_Manual {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_Trigger_Manual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Timer 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Scan_Trigger_Timer {
            get {
                return ResourceManager.GetString("LANTAFEN_Scan_Trigger_Timer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Current 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Current {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CVD 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_CVD {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_CVD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Delete 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Delete {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Delete All 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_DeleteAll {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_DeleteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sensor [{0}] and its calibration coefficient will be deleted. Are you sure to continue? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_DeleteMgr {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_DeleteMgr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The selected sensors are associated with some channels. As these sensors are deleted, the association will be disconnected, and the measurements of these channels may be abnormal. Are you 
        ///sure to delete them? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_DeleteSensors {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_DeleteSensors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 External 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_External {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_External", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Inside 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Inside {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Inside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Clear All Sensors 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Menu_ClearAllSensors {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Menu_ClearAllSensors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 OhmPi, Steinhart Hart Coefficents&apos; items cannot be null. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_MsgItemsNotNull {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_MsgItemsNotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Save Sensor Error . 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_MsgSaveError {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_MsgSaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Name 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Name {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Next Cal Date: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_NextCalDate {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_NextCalDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Approximation Methods 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_NTC_ApproximationMethods {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_NTC_ApproximationMethods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Steinhart-Hart 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_NTC_SteinhartHart {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_NTC_SteinhartHart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 NTC / Thermistor 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_NTC_Type {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_NTC_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Resistance 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Resistance {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Resistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Pt100 / RTD 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_RTD {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_RTD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 RTD Sensors 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_RTDSensors {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_RTDSensors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sensor Library 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_SensorLib {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_SensorLib", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sensor 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_SensorLib1 {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_SensorLib1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sensor Type 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_SensorType {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_SensorType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SPRTs 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_SPRT {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_SPRT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TCs 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TC {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Automatic 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TCAuto {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TCAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CJC Channel 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TCcjcChannel {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TCcjcChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TC CJC Setup 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TCCJCSetup {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TCCJCSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TC CJC Type 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TCCJCType {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TCCJCType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Fixed 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TCFixed {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TCFixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Fixed Value 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TCFixedValue {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TCFixedValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GET SENSOR 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TCGetSensor {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TCGetSensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Thermistor 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Thermistor {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Thermistor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Thermistors 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Thermistor1 {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Thermistor1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 T Range 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_TRange {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_TRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Unit 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Unit {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Voltage 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Voltage {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Voltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Wires 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensor_Wires {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensor_Wires", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SensorInfo 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_SensorInfo {
            get {
                return ResourceManager.GetString("LANTAFEN_SensorInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Type 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sensors_SPRTType {
            get {
                return ResourceManager.GetString("LANTAFEN_Sensors_SPRTType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SensorSignal 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_SensorSignal {
            get {
                return ResourceManager.GetString("LANTAFEN_SensorSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Baudrate 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Serialport_Baudrate {
            get {
                return ResourceManager.GetString("LANTAFEN_Serialport_Baudrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Databits 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Serialport_Databits {
            get {
                return ResourceManager.GetString("LANTAFEN_Serialport_Databits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Even 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Serialport_Even {
            get {
                return ResourceManager.GetString("LANTAFEN_Serialport_Even", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 None 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Serialport_None {
            get {
                return ResourceManager.GetString("LANTAFEN_Serialport_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Odd 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Serialport_Odd {
            get {
                return ResourceManager.GetString("LANTAFEN_Serialport_Odd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Parity 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Serialport_Parity {
            get {
                return ResourceManager.GetString("LANTAFEN_Serialport_Parity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Stopbit 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Serialport_Stopbit {
            get {
                return ResourceManager.GetString("LANTAFEN_Serialport_Stopbit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Calibration 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Services_Calibration {
            get {
                return ResourceManager.GetString("LANTAFEN_Services_Calibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Restore 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Services_Restore {
            get {
                return ResourceManager.GetString("LANTAFEN_Services_Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Update 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Services_Update {
            get {
                return ResourceManager.GetString("LANTAFEN_Services_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Setpoint 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setpoint {
            get {
                return ResourceManager.GetString("LANTAFEN_Setpoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Forward 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Settings_Forward {
            get {
                return ResourceManager.GetString("LANTAFEN_Settings_Forward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Hardware ID 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Settings_HardwareID {
            get {
                return ResourceManager.GetString("LANTAFEN_Settings_HardwareID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Tools 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Settings_Tools {
            get {
                return ResourceManager.GetString("LANTAFEN_Settings_Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 View Log 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Settings_ViewLog {
            get {
                return ResourceManager.GetString("LANTAFEN_Settings_ViewLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Setup 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Channel 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Channel {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Channel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Channel Solution 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_ChannelSolution {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_ChannelSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Communication Settings 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_CommunicationSettings {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_CommunicationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Confirm Password 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_ConfirmPassword {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_ConfirmPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Confirm password error. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_ConfirmPasswordError {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_ConfirmPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Date and Time 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_DateTime {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_DateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Date 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_DateTime_Date {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_DateTime_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Date Format 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_DateTime_DateFormat {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_DateTime_DateFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Separator 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_DateTime_Separator {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_DateTime_Separator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Time 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_DateTime_Time {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_DateTime_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Display Settings 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_DisplaySettings {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_DisplaySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Display 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_DisplaySettings1 {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_DisplaySettings1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Edit Password 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_EditPassword {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_EditPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Language 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Language {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Language has been changed. The applications will be restarted. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Language_ChangedMessage {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Language_ChangedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Personalization 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Personalization {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Personalization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Resolution 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Resolution {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sample Rate 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_SampleRate {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_SampleRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Scan 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Scan {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Scan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Scan to Database 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_ScreenShot {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_ScreenShot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Services 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Services {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Services", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sounds 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Sounds {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Sounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 System Information 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_SystemInfo {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_SystemInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Theme 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Theme {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Theme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Theme will be changed. The applications will be restarted. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Themes_ChangeThemeMsg {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Themes_ChangeThemeMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Dark 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Themes_Dark {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Themes_Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Light 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Themes_Light {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Themes_Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Minutes 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Timeout_Mintute_Plural {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Timeout_Mintute_Plural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Minute 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Timeout_Mintute_Singular {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Timeout_Mintute_Singular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Never 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Timeout_Never {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Timeout_Never", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Setup 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_Title {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Volt Range Select 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Setup_VoltRangeSelect {
            get {
                return ResourceManager.GetString("LANTAFEN_Setup_VoltRangeSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SN 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_SN {
            get {
                return ResourceManager.GetString("LANTAFEN_SN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Prompt Beep 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sound_PromptBeep {
            get {
                return ResourceManager.GetString("LANTAFEN_Sound_PromptBeep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Touch Beep 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Sound_TouchBeep {
            get {
                return ResourceManager.GetString("LANTAFEN_Sound_TouchBeep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Unit 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Unit {
            get {
                return ResourceManager.GetString("LANTAFEN_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Celsius 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Unit_Celsius {
            get {
                return ResourceManager.GetString("LANTAFEN_Unit_Celsius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Fahrenheit 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Unit_Fahrenheit {
            get {
                return ResourceManager.GetString("LANTAFEN_Unit_Fahrenheit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Kelvin 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Unit_Kelvin {
            get {
                return ResourceManager.GetString("LANTAFEN_Unit_Kelvin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Application 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_Application {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Controller 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_Controller {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_Controller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Electricity 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_Electricity {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_Electricity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Extracting. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_ExtractingMessage {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_ExtractingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Version information 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_Information {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Instrument 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_Instrument {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_Instrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Application update is not found an available service package file. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_NotFoundServicePackMessage {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_NotFoundServicePackMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Package file 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_Package {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_Package", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Re-update 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_ReUpdating {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_ReUpdating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Searching update file in services folder. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_SearchService {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_SearchService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Service pack update 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_Service_Update {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_Service_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Application update is detecting service package file. Its name must be started with &apos;LANTAFEN Service Pack&apos; and its extend name must be &apos;.zip&apos;.If there is an USB flash in Another device, plug it! 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_ServicePackUnavailableMessage {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_ServicePackUnavailableMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Update application by USB device 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_UpdateByUSB {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_UpdateByUSB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 There are no update file folder in USB flash.Cannot to update applications. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_USBNotFound {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_USBNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 USB flash is found. Update applications by update file in USB storage? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_USBQuery {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_USBQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 USB device is removed. Cancel updating application? 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Update_USBRemoved {
            get {
                return ResourceManager.GetString("LANTAFEN_Update_USBRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Password 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_AccessPoint_Password {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_AccessPoint_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Access Points 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_AccessPoints_Title {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_AccessPoints_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Advanced 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Address Type: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_AddressType {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_AddressType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DHCP 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_AddressType_DHCP {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_AddressType_DHCP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Static 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_AddressType_Static {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_AddressType_Static", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Gateway: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_Gateway {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_Gateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 IP Address: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_IPAddress {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 MAC Address: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_PhysicalAddress {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_PhysicalAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Subnet Mask: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_SubnetMask {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_SubnetMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Advanced Settings 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Advanced_Title {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Advanced_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Delete NetWork 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_DeleteNetWork {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_DeleteNetWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Change address mode failed. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_ChangeAddressModeFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_ChangeAddressModeFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Change the WLAN parameters failed. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_ChangeParametersFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_ChangeParametersFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Close WLAN. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_ClosedWLAN {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_ClosedWLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Closing WLAN. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_ClosingWLAN {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_ClosingWLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Connecting... 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_Connecting {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Connecting accesspoint (SSID: {0}) 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_ConnectingAccessPoint {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_ConnectingAccessPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Connection failed. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_ConnectionFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_ConnectionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Network configuring. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_NetWorkConfiguration {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_NetWorkConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 No accesspoint found. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_NoAccessPointFound {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_NoAccessPointFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Open WLAN. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_OpenedWLAN {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_OpenedWLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Open WLAN failed 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_OpenFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_OpenFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Opening WLAN. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_OpeningWLAN {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_OpeningWLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Open the WLAN device failed. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_OpenWANFailed {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_OpenWANFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Reconnect... 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_Reconnect {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_Reconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Scaning... 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_Scaning {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_Scaning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Select an accesspoint to connect. 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_SelectAccessPoint {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_SelectAccessPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set IP Address: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_SetAddress {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_SetAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set Address Type: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Msg_SetAddressMode {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Msg_SetAddressMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Control Port: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_NetwrokPort {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_NetwrokPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SSID: 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_SSID {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_SSID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 WiFi Settings 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_WLAN_Title {
            get {
                return ResourceManager.GetString("LANTAFEN_WLAN_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Linear 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Xfunc_Linear {
            get {
                return ResourceManager.GetString("LANTAFEN_Xfunc_Linear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SquareRoot 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Xfunc_SquareRoot {
            get {
                return ResourceManager.GetString("LANTAFEN_Xfunc_SquareRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Transfer Function 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Xfunc_Transfer_Function {
            get {
                return ResourceManager.GetString("LANTAFEN_Xfunc_Transfer_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Yes 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Yes {
            get {
                return ResourceManager.GetString("LANTAFEN_Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Zero 的本地化字符串。
        /// </summary>
        internal static string LANTAFEN_Zero {
            get {
                return ResourceManager.GetString("LANTAFEN_Zero", resourceCulture);
            }
        }
    }
}
