using System.Media;

namespace SelreFen.Media.Audios
{
	/// <summary>
	/// A .wav file, loaded when created (a missing or unreadable file throws here) and played
	/// asynchronously on the wave-out device (under Mono through ALSA; silent without a card).
	/// </summary>
	public class Wave : IAudio
	{
		private SoundPlayer player;

		public Wave(string path)
		{
			player = new SoundPlayer(path);
			player.Load();
		}

		public void PlaySound()
		{
			player.Play();
		}
	}
}
