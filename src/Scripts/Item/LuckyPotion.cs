using UnityEngine;
using System.Collections;

// CI09_LuckyPotion, a before-game item: at the game's start it gives the battle's item drops its value in extra rolls.
public class LuckyPotion : Item
{
	public override bool TriggerEffect(GameEventType eventType, Hashtable args)
	{
		GameObject.Find("GameCore").GetComponent<DropItemsManager>().BonusRound += affectedValue;
		return true;
	}
}
