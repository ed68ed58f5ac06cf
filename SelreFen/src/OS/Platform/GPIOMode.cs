namespace SelreFen.OS.Platform
{
	/// <summary>
	/// Pin direction, passed to the driver as its integer value.
	/// </summary>
	public enum GPIOMode
	{
		Input = 0,
		Output = 1,
	}
}
