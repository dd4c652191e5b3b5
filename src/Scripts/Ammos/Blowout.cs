/*
 * Ammo tied to its default sprite animation. Fire plays that clip and, when distance.x is
 * non-zero, moves by distance over the clip's length. Update explodes the object once the clip
 * time passes its length. Hits go through the base trigger handler.
 */
using UnityEngine;

public class Blowout : Ammo
{
	private exSpriteAnimation spriteAnimation;
	private exSpriteAnimState blowoutAnimation;

	protected override void Awake()
	{
		base.Awake();
		spriteAnimation = GetComponent<exSpriteAnimation>();
		// The clip state is kept so Update can compare its time against its length.
		blowoutAnimation = spriteAnimation.GetAnimation(spriteAnimation.defaultAnimation.name);
	}

	protected override void Fire()
	{
		IsFlying = true;
		
		// With a zero x distance the blowout stays in place and only the animation runs.
		if (distance.x != 0)
		{
			RefreshFlyingDirection();
			iTween.MoveTo(gameObject, iTween.Hash("x", ammoTransform.position.x + distance.x, 
			                                      "y", ammoTransform.position.y + distance.y, 
			                                      "time", blowoutAnimation.length, 
			                                      "easetype", iTween.EaseType.linear));
		}
		
		spriteAnimation.Play(blowoutAnimation.name);
		Vector3 position = ammoTransform.position;
		ammoTransform.position = new Vector3(short.MaxValue, short.MaxValue, short.MaxValue);
		ammoTransform.position = position;
	}

	protected override void Explode()
	{
		IsFlying = false;
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}

	void Update()
	{
		if (blowoutAnimation.time > blowoutAnimation.length)
		{
			Explode();
		}
	}

	public void PlayAmmoSfx(int index)
	{
		if (sfxClips.Length > index)
		{
			Manager.Audio.Play(sfxClips[index]);
		}
	}
}
