/*
 * Byte values identifying each message kind sent between server and clients.
 */
namespace Server
{
    public enum PacketType : byte 
    { 
        playerid = 89, 
        possitions = 56, 
        PlayerLeaved= 23, 
        map=21, 
        nick= 86, 
        sendTo=27,
        Win=99 
    }
}
