namespace SelreFen.Media
{
	/// <summary>
	/// A sound that can be played on demand.
	/// </summary>
	public interface IAudio
	{
		void PlaySound();
	}
}
