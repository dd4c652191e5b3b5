using UnityEngine;

// The device's connection and the player's name and picture as other players see them.
public class NetworkEventManager : MonoBehaviour
{
	[SerializeField]
	private string playerName;
	[SerializeField]
	private string playerPic;

	public string PlayerName
	{
		get { return playerName; }
	}

	public string PlayerPic
	{
		get { return playerPic; }
	}

	public bool IsConnectedToInternet()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
