using UnityEngine;

public class SoundControl : MonoBehaviour
{
	public enum CommonSFX
	{
		PopupClose, Unlock, Warning, Message, Button02
	}

	public AudioClip BgmSound { get; set; }

	public void PlayCommonSFX(CommonSFX sfx)
	{
		throw new System.NotImplementedException();
	}

	public void PlayCommonSFX(CommonSFX sfx, float volume)
	{
		throw new System.NotImplementedException();
	}

	public void PlaySFX(int index)
	{
		throw new System.NotImplementedException();
	}

	public void PlaySFX(int index, bool loop)
	{
		throw new System.NotImplementedException();
	}

	public void PlayBGMWithVolume(float volume)
	{
		throw new System.NotImplementedException();
	}
}
