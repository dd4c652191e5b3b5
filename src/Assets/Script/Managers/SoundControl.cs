using UnityEngine;

// The game's sound bank: the common effects (by CommonSFX), the numbered effects and the opening music.
public class SoundControl : MonoBehaviour
{
	public enum CommonSFX
	{
		PopupClose, Unlock, Warning, Message, Button02
	}

	[SerializeField]
	private AudioClip[] commonSFX;
	[SerializeField]
	private AudioClip[] sfx;
	[SerializeField]
	private AudioClip bgmSound;
	[SerializeField]
	private AudioSource sound;
	[SerializeField]
	private AudioSource music;

	public AudioClip BgmSound
	{
		get { return bgmSound; }
	}

	public void PlayCommonSFX(CommonSFX sfx)
	{
		PlayCommonSFX(sfx, 1f);
	}

	public void PlayCommonSFX(CommonSFX sfx, float volume)
	{
		sound.PlayOneShot(commonSFX[(int)sfx], volume);
	}

	public void PlaySFX(int index)
	{
		PlaySFX(index, false);
	}

	public void PlaySFX(int index, bool loop)
	{
		sound.clip = sfx[index];
		sound.loop = loop;
		sound.Play();
	}

	// Plays the music at a volume being chosen (the option slider), before it is kept.
	public void PlayBGMWithVolume(float volume)
	{
		music.volume = volume;
	}
}
