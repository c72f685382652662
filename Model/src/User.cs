/*
 * Identifies a chat participant by a GUID, along with a display name, an IP address and the time
 * of last activity. The two-argument constructor creates a new GUID, while the three-argument one
 * restores a known identity. History names log files by this GUID, and UserDatabase matches users
 * by it. Serialization writes all four members by name, and LastActivity is the only member that
 * can be set after construction.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Model
{
    [Serializable]
    public class User : ISerializable
    {
        public string UserName { get; private set; }
        public IPAddress IP { get; private set; }
        public Guid UserGUID { get; private set; }
        public DateTime LastActivity { get; set; }
        #region Serialization
        protected User(SerializationInfo info, StreamingContext context)
        {
            this.UserName = (string)info.GetValue("UserName", typeof(string));
            this.IP = (IPAddress)info.GetValue("IP", typeof(IPAddress));
            this.LastActivity = (DateTime)info.GetValue("LastActivity", typeof(DateTime));
            this.UserGUID = (Guid)info.GetValue("UserGUID", typeof(Guid));
        }
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("UserName", this.UserName);
            info.AddValue("IP", this.IP);
            info.AddValue("LastActivity", this.LastActivity);
            info.AddValue("UserGUID", this.UserGUID);
        }
        #endregion
        public User(string userName, IPAddress ip)
        {
            this.UserName = userName;
            this.IP = ip;
            this.LastActivity = DateTime.Now;
            // Each call creates a fresh GUID, so two Users built this way with the same name and
            // IP are still different identities.
            this.UserGUID = Guid.NewGuid();
        }
        public User(string userName, IPAddress ip, Guid userGUID)
        {
            this.UserName = userName;
            this.IP = ip;
            this.LastActivity = DateTime.Now;
            this.UserGUID = userGUID;
        }
    }
}
