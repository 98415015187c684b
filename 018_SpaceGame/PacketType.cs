/*
 * Packet kinds stored as a byte: Shoot equals 0 and Move equals 1.
 */
namespace SpaceGame
{
    public enum PacketType : byte
    {
        Shoot,
        Move,
    }
}
