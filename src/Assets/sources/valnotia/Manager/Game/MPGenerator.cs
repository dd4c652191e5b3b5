using UnityEngine;

public class MPGenerator : MonoBehaviour
{
	public static float PlayerMP { get; set; }

	public double RequireMP { get; set; }

	public bool TriggerTimer { get; set; }
}
