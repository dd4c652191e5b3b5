using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public SoundControl SoundControl { get; set; }

	public void PlayBackgroundMusic(AudioClip clip)
	{
		throw new System.NotImplementedException();
	}

	public void PlayBackgroundMusic(AudioClip clip, bool loop)
	{
		throw new System.NotImplementedException();
	}

	public void Play(AudioClip clip)
	{
		throw new System.NotImplementedException();
	}

	public void ReloadSoundVolume()
	{
		throw new System.NotImplementedException();
	}
}
