/*
 * Event data carrying one User, set once at construction.
 */
using System;

namespace Model
{
    public class UserEventArgs : EventArgs
    {
        public User User { get; private set; }
        public UserEventArgs(User user)
        {
            this.User = user;
        }
    }
}
