/*
 * Defines the unit both transports carry: sender, addressee, type tag and an untyped payload.
 * GetObjectData writes the four values under fixed names, and the protected constructor reads them
 * back under the same names, so the two have to change together. PreparePacket is the factory the
 * sending code uses.
 */
using System;
using System.Runtime.Serialization;
using Model;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Controller
{
    /// <summary>
    /// BinaryFormatter stores the numeric value, so reordering or inserting members changes what
    /// peers read for existing values.
    /// </summary>
    public enum PacketType
    {
        Hello,
        Bye,
        Confirm,
        Message,
        FileInfo,
        FileAccept,
        FileDeny
    }

    [Serializable]
    public class Packet : ISerializable
    {
        /// <summary>
        /// What this holds depends on Type, and it has to be a type PacketBinder lets through on
        /// the receiving side.
        /// </summary>
        public object Data { get; private set; }
        public User From { get; private set; }
        public User To { get; private set; }
        public PacketType Type { get; private set; }
        
        public Packet(User from,User to,object data, PacketType type)
        {
            From = from;
            To = to;
            Data = data;
            Type = type;
        }
        #region ISerializable Members

        protected Packet(SerializationInfo info, StreamingContext context)
        {
            Data = info.GetValue("Data",typeof(object));
            From = (User)info.GetValue("From", typeof(User));
            To = (User)info.GetValue("To", typeof(User));
            Type = (PacketType)info.GetValue("Type", typeof(PacketType));                          
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Data", Data);
            info.AddValue("From", From);
            info.AddValue("To", To);
            info.AddValue("Type", Type);
        }

        #endregion

        /// <summary>
        /// Confirm always gets a null payload whatever data is passed, so PreparePacket(a, b,
        /// PacketType.Confirm, x) yields Data null. Message and any type value not listed are built
        /// as Message.
        /// </summary>
        public static Packet PreparePacket(User sender, User reciever, PacketType type, object data)
        {
            Packet packet;
            switch (type)
            {
                case PacketType.Bye:
                    packet = new Packet(sender,reciever,data,PacketType.Bye);
                    break;
                case PacketType.Hello:
                    packet = new Packet(sender,reciever, data,PacketType.Hello);
                    break;
                case PacketType.Confirm:
                    packet = new Packet(sender, reciever, null, PacketType.Confirm);
                    break;
                case PacketType.FileInfo:
                    packet = new Packet(sender, reciever, data, PacketType.FileInfo);
                    break;
                case PacketType.FileAccept:
                    packet = new Packet(sender, reciever, data, PacketType.FileAccept);
                    break;
                case PacketType.FileDeny:
                    packet = new Packet(sender, reciever, data, PacketType.FileDeny);
                    break;
                default:
                    packet = new Packet(sender, reciever, data, PacketType.Message);
                    break;  
            }
            return packet;
        }
    }
}
