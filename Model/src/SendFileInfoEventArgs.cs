/*
 * Event data carrying one SendFileInfo, set once at construction.
 */
using System;

namespace Model
{
    public class SendFileInfoEventArgs : EventArgs
    {
        public SendFileInfo FileInfo { get; private set; }
        public SendFileInfoEventArgs(SendFileInfo fileInfo)
        {
            this.FileInfo = fileInfo;
        }
    }
}
