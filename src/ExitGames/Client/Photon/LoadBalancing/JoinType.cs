/*
 * Three ways to enter a room: create, join, or join random, numbered 0 to 2.
 */
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum JoinType
    {
        CreateRoom,
        JoinRoom,
        JoinRandomRoom,
    }
}
