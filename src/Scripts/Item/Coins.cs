using UnityEngine;

public class Coins : Item
{
}
