/*
 * Carries transfer progress: bytes moved so far and a whole-number percentage of the total.
 */
using System;

namespace Controller
{
    public class FileEventArgs : EventArgs
    {
        long _fileSize;
        public int Percentage
        {
            get
            {
                // Truncates, so 1000 of 3000 bytes gives 33.
                return (int)((double)Transfered / _fileSize * 100);
            }
        }
        public long Transfered { get; private set; }
        public FileEventArgs(long readed,long fileSize)
        {
            Transfered = readed;
            _fileSize = fileSize;
        }
    }
}
