// Stand-in for the Photon game server (a room on Photon's servers): an in-process room that relays each peer's events to the others.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.InProcess
{
	public static class PhotonRoom
	{
		static readonly List<PhotonRoomPeer> peers = new List<PhotonRoomPeer>();

		// A room is open while its host waits alone for the other player.
		public static bool IsOpen
		{
			get { return peers.Count == 1 && peers[0].IsHost; }
		}

		// A host creates a new room (the peers of the last one are left out); a client joins the room the last host created.
		public static PhotonRoomPeer Join(bool asHost)
		{
			if (asHost) peers.Clear();
			PhotonRoomPeer peer = new PhotonRoomPeer(asHost);
			peers.Add(peer);
			return peer;
		}

		// The peer neither sends nor receives any more.
		public static void Leave(PhotonRoomPeer peer)
		{
			peers.Remove(peer);
		}

		internal static void Relay(PhotonRoomPeer sender, byte code, Hashtable data)
		{
			if (!peers.Contains(sender)) return;
			foreach (PhotonRoomPeer peer in peers.ToArray()) {
				if (peer != sender) peer.Receive(code, Copy(data));
			}
		}

		// The data as Photon delivers it: a new table, nested tables copied too, enum keys and values as their integer
		// values. Enum keys are written last: when a sender re-sends a table it received (int keys) with a key set again as
		// an enum, the value it set wins.
		static Hashtable Copy(Hashtable data)
		{
			Hashtable copy = new Hashtable();
			foreach (DictionaryEntry entry in data) {
				if (!(entry.Key is System.Enum)) copy[entry.Key] = Delivered(entry.Value);
			}
			foreach (DictionaryEntry entry in data) {
				if (entry.Key is System.Enum) copy[Delivered(entry.Key)] = Delivered(entry.Value);
			}
			return copy;
		}

		static object Delivered(object value)
		{
			if (value is System.Enum) return System.Convert.ToInt32(value);
			Hashtable table = value as Hashtable;
			return table != null ? Copy(table) : value;
		}
	}
}
