/*
 * Event data that pairs an offered SendFileInfo with the answer to it. Both values are fixed at
 * construction.
 */
using System;

namespace Model
{
    public class FileResponseEventArgs : EventArgs
    {
        public bool Accept { get; private set; }
        public SendFileInfo FileInfo { get; private set; }
        public FileResponseEventArgs(SendFileInfo fileInfo, bool accept)
        {
            this.Accept = accept;
            this.FileInfo = fileInfo;
        }
    }
}
