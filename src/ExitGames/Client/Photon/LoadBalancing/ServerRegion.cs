/*
 * Three server regions: US is 0 and the default, then EU is 1 and ASIA is 2.
 */
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum ServerRegion
    {
        US,
        EU,
        ASIA,
    }
}
