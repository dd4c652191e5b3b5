// Stand-in for a Photon client in a room (the LoadBalancing peer): host or client, raising custom events and receiving the others'.
using System.Collections;

namespace ExitGames.Client.Photon.InProcess
{
	public class PhotonRoomPeer
	{
		public readonly bool IsHost;

		// Each event another peer of the room raises: (event code, data).
		public event System.Action<byte, Hashtable> EventReceived;

		internal PhotonRoomPeer(bool isHost)
		{
			IsHost = isHost;
		}

		// Sends the event to the other peers of the room; the sender's table is left as it is.
		public void RaiseEvent(byte code, Hashtable data)
		{
			PhotonRoom.Relay(this, code, data);
		}

		internal void Receive(byte code, Hashtable data)
		{
			if (EventReceived != null) EventReceived(code, data);
		}
	}
}
