using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon.InProcess;

// The game's peer in a Photon room: the master client of the room is the PVP host. Custom events go to the other peer
// (Photon delivers enum keys and values as ints), and each event the other peer raises comes out as CustomEventHandler.
public class PhotonNetworkManager : MonoBehaviour
{
	public delegate void CustomEventDelegate(byte eventCode, Hashtable evData);

	public event CustomEventDelegate CustomEventHandler;

	private PhotonRoomPeer peer;

	// Joins a room as its master (a new room) or as the other player (the room the last master opened); the matchmaking's place.
	public void JoinRoom(bool asHost)
	{
		peer = PhotonRoom.Join(asHost);
		peer.EventReceived += OnEvent;
	}

	public bool IsHost()
	{
		return peer.IsHost;
	}

	public void RaiseEvent(byte eventCode, Hashtable evData)
	{
		peer.RaiseEvent(eventCode, evData);
	}

	private void OnEvent(byte eventCode, Hashtable evData)
	{
		if (CustomEventHandler != null)
		{
			CustomEventHandler(eventCode, evData);
		}
	}
}
