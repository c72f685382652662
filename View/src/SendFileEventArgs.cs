using System;
using Model;

namespace View
{
    /// <summary>
    /// Event arguments that carry a file to send and the contact who receives it.
    /// </summary>
    public class SendFileEventArgs : EventArgs
    {
        public string FilePath { get; private set; }
        public User Reciever { get; private set; }
        public SendFileEventArgs(string filePath, User reciever)
        {
            this.FilePath = filePath;
            this.Reciever = reciever;
        }
    }
}
