using UnityEngine;
using System.Collections;
using System.Globalization;

// An item. Dropped in battle it is a pickup: it falls to its floor, goes away after its appear time, and is picked when
// tapped or, sent to auto-collect, when it has flown to the hero; an MP pickup gives its MP. On ActivitedItem it is an
// activated item whose effect TriggerEffect applies (true when applied); the item classes override it.
public class Item : MonoBehaviour
{
	public float affectedValue;
	public float collectSpeed = 10f;

	public event ItemPickHandler itemPickEvent;

	private Definition itemDef;
	private Hero collector;

	// Its configuration; the item's amount is its "affectedValue".
	public Definition ItemDef
	{
		get { return itemDef; }
		set
		{
			itemDef = value;
			// A definition without an "affectedValue" entry keeps the current amount, because a
			// Hashtable gives null for a missing key.
			if (value.AttributeMap["affectedValue"] != null)
			{
				// Invariant culture, so "2.5" reads as 2.5 whatever the device's locale.
				affectedValue = float.Parse(value.GetAttributeValue("affectedValue"), CultureInfo.InvariantCulture);
			}
		}
	}

	public float FloorHeight { get; set; }

	public void SetAppearTime(float seconds)
	{
		// The pickup goes after this many seconds unless Pick has destroyed it first.
		Destroy(gameObject, seconds);
	}

	public void SentAutoCollect(Hero hero, bool autoCollect)
	{
		collector = autoCollect ? hero : null;
	}

	public virtual bool TriggerEffect(GameEventType eventType, Hashtable args)
	{
		return false;
	}

	private void OnClick()
	{
		Pick();
	}

	private void Update()
	{
		Rigidbody body = rigidbody;
		// Once it falls below its floor it is stopped and set on it; being kinematic then, it is
		// not checked again.
		if (body != null && !body.isKinematic && transform.position.y < FloorHeight)
		{
			body.isKinematic = true;
			body.velocity = Vector3.zero;
			transform.position = new Vector3(transform.position.x, FloorHeight, transform.position.z);
		}
		// A destroyed hero counts as none, so the item stays put.
		if (collector)
		{
			Vector3 target = collector.transform.position;
			// It flies in its own plane: only x and y close in.
			target.z = transform.position.z;
			Vector3 way = target - transform.position;
			float step = collectSpeed * Time.deltaTime;
			// Within one frame's step it is picked rather than overshooting; at speed 10 and 0.02
			// s a frame the step is 0.2.
			if (way.magnitude <= step)
			{
				Pick();
			}
			else
			{
				// Moves exactly one step along the way.
				transform.position += way * (step / way.magnitude);
			}
		}
	}

	private void Pick()
	{
		if (itemDef.Key == "MP")
		{
			// Only an MP item gives MP; other items only raise the event.
			MPGenerator.PlayerMP += affectedValue;
		}
		if (itemPickEvent != null)
		{
			itemPickEvent(this);
		}
		// Destroyed after the event, so handlers get a live item.
		Destroy(gameObject);
	}
}
