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

	// Leaves the last room and joins the open room as the other player, or opens a new room as its master when none is open.
	public void JoinRoom()
	{
		LeaveRoom();
		peer = PhotonRoom.Join(!PhotonRoom.IsOpen);
		peer.EventReceived += OnEvent;
	}

	public void LeaveRoom()
	{
		if (peer != null)
		{
			PhotonRoom.Leave(peer);
		}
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
