using UnityEngine;

public class NetworkEventManager : MonoBehaviour
{
	public string PlayerName { get; set; }

	public string PlayerPic { get; set; }

	public bool IsConnectedToInternet()
	{
		throw new System.NotImplementedException();
	}
}
