namespace SelreFen.Media.Audios
{
	/// <summary>
	/// A sound that can be played on demand.
	/// </summary>
	public interface IAudio
	{
		void PlaySound();
	}
}
