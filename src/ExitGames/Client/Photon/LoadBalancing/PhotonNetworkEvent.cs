/*
 * Names nineteen network events, numbered in declaration order from 0 for Connected through 18 for
 * AppStats.
 */
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum PhotonNetworkEvent
    {
        /// <summary>
        /// The values are implicit, so inserting a member renumbers every member after it.
        /// </summary>
        Connected,
        LeftRoom,
        MasterClientSwitched,
        CreateRoomFailed,
        JoinRoomFailed,
        CreatedRoom,
        JoinedLobby,
        LeftLobby,
        Disconnected,
        ConnectionFail,
        FailedToConnect,
        RoomList,
        RoomListUpdate,
        JoinedRoom,
        PlayerConnected,
        PlayerDisconnected,
        RandomJoinFailed,
        ConnectedToMaster,
        AppStats,
    }
}
