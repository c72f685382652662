/*
 * Event data carrying a single MessageEx, set once at construction and read-only after that.
 */
using System;

namespace Model
{
    public class MessageExEventArgs : EventArgs
    {
        public MessageEx Message { get; private set; }
        public MessageExEventArgs(MessageEx message)
        {
            this.Message = message;
        }
    }
}
