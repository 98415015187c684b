/*
 * Represents a remote player driven by packets from its UDPNode rather than by input. Move packets
 * overwrite position and Angle directly, and Shoot packets create a patron through the dispatcher.
 * A leave event removes the player from the game and later, on the dispatcher, removes its model
 * from the panel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ixroto;

namespace SpaceGame
{
    public class NetworkPlayer : Player
    {
        public event Action<NetworkPlayer> onLeave;
        public bool disposed;
        public NetworkPlayer(Panel rootPanel, Point position, Map map, ixroto.UDPNode udpNode)
            : base(rootPanel, position, map)
        {
            udpNode.onUdpReceive += new Action<byte[]>(udpNode_onUdpReceive);
            udpNode.onUdpLeave += new Action(udpNode_onUdpLeave);
        }

        void udpNode_onUdpLeave()
        {
            if (disposed) Debugger.Break();
            rootPanel.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(removeModel));
            // onLeave fires at once, so NetworkGame drops this player from gameObjects, while
            // removeModel and disposed = true wait for the dispatcher. Since Update throws once
            // disposed is set, the player must be out of gameObjects by then.
            onLeave(this);
        }

        public void removeModel()
        {
            rootPanel.Children.Remove(model);
            disposed = true;
        }

        void udpNode_onUdpReceive(byte[] buffer)
        {
            MemoryStream mem = new MemoryStream(buffer);
            BinaryReader reader = new BinaryReader(mem);

            switch (((PacketType)reader.ReadByte()))
            {
                case PacketType.Move:
                    position.X = reader.ReadInt16();
                    position.Y = reader.ReadInt16();
                    Angle = DConvert.Angle(reader.ReadByte());
                    break;
                case PacketType.Shoot:
                    readShoot(reader);
                    break;
                // Unknown packet types are ignored.
                default:
                    break;
            }
        }

        void readShoot(BinaryReader reader)
        {
            Vector shootAt = new Vector();
            double x = reader.ReadSByte();
            double y = reader.ReadSByte();

            // Dividing by 127 undoes the sender's scaling; for example, -127 becomes -1.0.
            shootAt.X = x / 127;
            shootAt.Y = y / 127;
            rootPanel.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action<Vector>(Shoot), shootAt);
        }
        
        public override void Update(System.Diagnostics.Stopwatch timer)
        {
            if (disposed) throw new Exception();
            base.Update(timer);
        }
    }
}
