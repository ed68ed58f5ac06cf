namespace SelreFen.OS.Platform
{
	/// <summary>
	/// Pin access for the whole program through the driver given to Initialize. Before that,
	/// setters return false and GetLevel returns -1.
	/// </summary>
	public static class GPIO
	{
		private static IGPIO _gpio = null;

		/// <summary>
		/// Uses the driver from now on and opens it; false when it cannot be opened.
		/// </summary>
		public static bool Initialize(IGPIO gpio)
		{
			_gpio = gpio;
			return _gpio.Initialize();
		}

		public static bool SetIOMode(int pinNumber, GPIOMode mode)
		{
			return _gpio != null && _gpio.SetIOMode(pinNumber, mode);
		}

		public static bool SetLevel(int pinNumber, GPIOLevel level)
		{
			return _gpio != null && _gpio.SetLevel(pinNumber, level);
		}

		public static GPIOLevel GetLevel(int pinNumber)
		{
			return _gpio != null ? _gpio.GetLevel(pinNumber) : (GPIOLevel)(-1);
		}
	}
}
