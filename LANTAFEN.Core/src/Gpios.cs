using SelreFen.OS.Platform;

namespace LANTAFEN.Core
{
	/// <summary>
	/// Pin numbers and helpers for supply-state and emergency-stop inputs, all accessed through
	/// GPIO.
	/// </summary>
	public static class Gpios
	{
		/// <summary>
		/// 透传GPIO索引
		/// </summary>
		public static readonly int GPIO_Electricity_TransparentTransmission = 5;//电流计数据透传GPIO（输入)

		/// <summary>
		/// 主板5V状态GPIO
		/// </summary>
		public static readonly int MAINBOARD_5V_STATE = 62;
		/// <summary>
		/// 主板3.3V状态GPIO
		/// </summary>
		public static readonly int MAINBOARD_3_3V_STATE = 63;

		/// <summary>
		/// 急停开关
		/// </summary>
		public static readonly int EmergencyKey_A = 72;	//绿色急停按钮GPIO_72
		/// <summary>
		/// 急停开关
		/// </summary>
		public static readonly int EmergencyKey_B = 113; //红色急停按钮GPIO_113

		/// <summary>
		/// 上次是否初始化
		/// </summary>
		private static bool _EmergencyKeyGPIOInitialized = false;

		//蓝牙
		/// <summary>
		/// 蓝牙唤醒GPIO
		/// </summary>
		public static readonly int BLUETOOTH_WAKE = 12;
		/// <summary>
		/// 蓝牙配置GPIO
		/// </summary>
		public static readonly int BLUETOOTH_COMM_CONFIG = 13;

		/// <summary>
		/// Supply-state pins become inputs when this class is first used. Emergency-stop pins do so
		/// only in InitializeEmergencyKeyGPIO.
		/// </summary>
		static Gpios()
		{
			GPIO.SetIOMode(MAINBOARD_5V_STATE, GPIOMode.Input);
			GPIO.SetIOMode(MAINBOARD_3_3V_STATE, GPIOMode.Input);
		}
		/// <summary>
		/// 主板5V正常
		/// </summary>
		/// <returns></returns>
		public static bool MainBoard5VNormal()
		{
			return GPIO.GetLevel(MAINBOARD_5V_STATE) == GPIOLevel.Height;
		}
		/// <summary>
		/// 主板3.3V正常
		/// </summary>
		/// <returns></returns>
		public static bool MainBoard3_3VNormal()
		{
			return GPIO.GetLevel(MAINBOARD_3_3V_STATE) == GPIOLevel.Height;
		}

		/// <summary>
		/// 急停按钮初始化
		/// </summary>
		/// <returns></returns>
		public static void InitializeEmergencyKeyGPIO()
		{
			if (!_EmergencyKeyGPIOInitialized)
			{
				// The flag is set before the pins are configured, so a second call never
				// reconfigures them.
				_EmergencyKeyGPIOInitialized = true;
				GPIO.SetIOMode(EmergencyKey_A, GPIOMode.Input);
				GPIO.SetIOMode(EmergencyKey_B, GPIOMode.Input);
			}
		}
		/// <summary>
		/// 急停A:按下
		/// </summary>
		/// <returns></returns>
		public static bool IsEmergencyKeyAPressed()
		{
			// Before initialization, both keys report not pressed.
			if (_EmergencyKeyGPIOInitialized)
				return GPIO.GetLevel(EmergencyKey_A) == GPIOLevel.Height;
			else
				return false;
		}

		/// <summary>
		/// 急停B:按下
		/// </summary>
		/// <returns></returns>
		public static bool IsEmergencyKeyBPressed()
		{
			// Key B is active low, while key A reads pressed on a high level.
			if (_EmergencyKeyGPIOInitialized)
				return GPIO.GetLevel(EmergencyKey_B) == GPIOLevel.Low;
			else
				return false;
		}
	}
}
