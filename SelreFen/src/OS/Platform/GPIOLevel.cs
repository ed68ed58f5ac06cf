namespace SelreFen.OS.Platform
{
	/// <summary>
	/// Pin level as the driver reads it (0 or 1). The callers use several spellings for the same
	/// two levels.
	/// </summary>
	public enum GPIOLevel
	{
		Low = 0,
		High = 1,
		Height = High,
		Value_Low = Low,
		Value_High = High,
	}
}
