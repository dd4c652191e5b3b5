using UnityEngine;
using System.Collections;

public class Item : MonoBehaviour
{
	public float affectedValue;

	public event ItemPickHandler itemPickEvent;

	public Definition ItemDef { get; set; }

	public float FloorHeight { get; set; }

	public void SetAppearTime(float seconds)
	{
		throw new System.NotImplementedException();
	}

	public void SentAutoCollect(Hero hero, bool autoCollect)
	{
		throw new System.NotImplementedException();
	}

	public virtual bool TriggerEffect(GameEventType eventType, Hashtable args)
	{
		throw new System.NotImplementedException();
	}
}
