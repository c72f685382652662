/*
 * A serializable chat message holding the sender, the recipient, the text and the local time it
 * was created. The constructor stamps Date with DateTime.Now. History later uses From's GUID to
 * decide the message's direction and uses Date for the stored date and time. Custom ISerializable
 * support writes the four members under fixed names that the protected constructor reads back, so
 * renaming a key breaks deserialization of data from the other side.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Model
{
    [Serializable]
    public class MessageEx : ISerializable
    {
        public User From { get; private set; }
        public User To { get; private set; }
        public string Text { get; private set;}
        public DateTime Date { get; private set; }

        public MessageEx(User from, User to, string text)
        {
            this.From = from;
            this.To = to;
            this.Text = text;
            this.Date = DateTime.Now;
        }

        #region Serialization

        protected MessageEx(SerializationInfo info, StreamingContext context)
        {
            this.From = (User)info.GetValue("From", typeof(User));
            this.To = (User)info.GetValue("To", typeof(User));
            this.Text = (string)info.GetValue("Text", typeof(string));
            this.Date = (DateTime)info.GetValue("Date", typeof(DateTime));
        } 

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("From", this.From);
            info.AddValue("To", this.To);
            info.AddValue("Text", this.Text);
            info.AddValue("Date", this.Date);
        }

        #endregion
    }
}
