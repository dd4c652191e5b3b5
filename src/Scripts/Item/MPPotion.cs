using UnityEngine;
using System.Collections;

// CI07_MPPotion, an in-game slot item: used, it gives the player its MP.
public class MPPotion : Item
{
	public override bool TriggerEffect(GameEventType eventType, Hashtable args)
	{
		MPGenerator.PlayerMP += affectedValue;
		return true;
	}
}
