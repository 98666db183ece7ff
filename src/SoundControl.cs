/*
 * Plays named sound effects through AudioMgr at full volume. The three shortcut methods pass fixed
 * clip names to PlaySound. PlaySound turns the sound switch on before playing, so each call plays
 * even if sound was off.
 */
namespace SydaTia.Game
{
	using Qarth;
	using UnityEngine;

	public class SoundControl : TMonoSingleton<SoundControl>
	{
		public const string Explosion_Sound = "explosion";
		public const string Tap_Sound = "tap";
		public const string Split_Sound = "split";
		[SerializeField]
		private Transform m_SoundRoot;

		private ResLoader m_ResLoader;

		public void InitMgr()
		{
		}

		public void PlayExplosionSound()
		{
			PlaySound(Explosion_Sound);
		}

		public void PlayTap()
		{
			PlaySound(Tap_Sound);
		}

		public void PlaySplit()
		{
			PlaySound(Split_Sound);
		}

		public void PlaySound(string sound)
		{
			TMonoSingleton<AudioMgr>.S.isSoundEnable = true;
			int serialId = TMonoSingleton<AudioMgr>.S.PlaySound(sound);
			// The returned serial id picks out just this playback, so only its volume is set to 1.
			TMonoSingleton<AudioMgr>.S.SetVolume(serialId, 1);
		}
	}
}
