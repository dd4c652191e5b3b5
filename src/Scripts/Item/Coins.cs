using UnityEngine;

// The coin pickup (DropItemsManager counts its coins).
public class Coins : Item
{
}
