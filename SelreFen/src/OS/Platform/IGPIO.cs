namespace SelreFen.OS.Platform
{
	/// <summary>
	/// A board's GPIO driver; GPIO forwards its calls to the one given to GPIO.Initialize.
	/// </summary>
	public interface IGPIO
	{
		bool Initialize();
		bool UnInitialize();
		bool SetIOMode(int pinNumber, GPIOMode dir);
		GPIOMode GetIOMode(int pinNumber);
		bool SetLevel(int pinNumber, GPIOLevel level);
		GPIOLevel GetLevel(int pinNumber);
	}
}
