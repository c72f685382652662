/*
 * Describes a file offer between two users: the file's name, its length in bytes, the port for the
 * transfer and a handle from the sender. It serializes through ISerializable, writing six members
 * under fixed names that the protected constructor reads back with the same names and types. The
 * handle travels as a plain pointer-sized number, so the receiving side gets only its numeric
 * value.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Model
{
    [Serializable]
    public class SendFileInfo : ISerializable
    {
        public User From { get; private set; }
        public User To { get; private set; }
        public string FileName { get; private set; }
        public long FileLength { get; private set; }
        public int Port { get; private set; }
        public IntPtr SenderHandle { get; private set; }
        public SendFileInfo(User from, User to, string fileName, long fileLength, int port, IntPtr senderHandle)
        {
            this.From = from;
            this.To = to;
            this.FileName = fileName;
            this.FileLength = fileLength;
            this.Port = port;
            this.SenderHandle = senderHandle;
        }

        #region Serialization

        protected SendFileInfo(SerializationInfo info, StreamingContext context)
        {
            this.From = (User)info.GetValue("From", typeof(User));
            this.To = (User)info.GetValue("To", typeof(User));
            this.FileName = (string)info.GetValue("FileName", typeof(string));
            this.FileLength = (long)info.GetValue("FileLength", typeof(long));
            this.Port = (int)info.GetValue("Port", typeof(int));
            // Each unboxing cast needs the value to have been written with exactly this type, as
            // GetObjectData does.
            this.SenderHandle = (IntPtr)info.GetValue("SenderHandle", typeof(IntPtr));
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("From", this.From);
            info.AddValue("To", this.To);
            info.AddValue("FileName", this.FileName);
            info.AddValue("FileLength", this.FileLength);
            info.AddValue("Port", this.Port);
            info.AddValue("SenderHandle", this.SenderHandle);
        }
        #endregion
    }
}
