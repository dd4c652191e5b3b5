using UnityEngine;

// Plays the background music and the sound effects on its two sources, at the volumes the player chose.
public class AudioManager : MonoBehaviour
{
	[SerializeField]
	private AudioSource music;
	[SerializeField]
	private AudioSource sound;

	public SoundControl SoundControl
	{
		get { return GetComponent<SoundControl>(); }
	}

	private void Start()
	{
		ReloadSoundVolume();
	}

	public void PlayBackgroundMusic(AudioClip clip)
	{
		PlayBackgroundMusic(clip, true);
	}

	public void PlayBackgroundMusic(AudioClip clip, bool loop)
	{
		music.clip = clip;
		music.loop = loop;
		music.Play();
	}

	public void Play(AudioClip clip)
	{
		sound.PlayOneShot(clip, 1f);
	}

	public void ReloadSoundVolume()
	{
		music.volume = Manager.UserProfileManager.BackgroundMusicVolume;
		sound.volume = Manager.UserProfileManager.SoundEffectVolume;
	}
}
