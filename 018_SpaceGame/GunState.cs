/*
 * Two gun states, shooting and none, with shooting equal to 0.
 */
using System.Net.Sockets;

namespace SpaceGame
{
    public enum GunState
    {
        shooting,
        none
    }
}
