/*
 * Sends one file to a waiting RecieveFileSynchro. SendFileTo writes the header and pauses, then
 * Send streams the file in 1024-byte chunks and ends with EOF. Meanwhile an asynchronous read on
 * the same stream watches for the receiver's STOP. That callback and the sending loop share the
 * volatile Running flag and lock the stream around their writes. Cancelling the BackgroundWorker
 * ends the send early.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using System.IO;
using System.ComponentModel;

namespace Controller
{
    public class SendFileSynchro: IDisposable
    {
        TcpClient _client;
        int _port;
        /// <summary>
        /// Four bytes, the length of STOP.
        /// </summary>
        byte[] _stopInfo;
        byte[] _buffer;

        long _fileSize;
        long _transfered;

        BackgroundWorker _bw;
        byte[] _fileInfo;
        NetworkStream _stream;
        FileStream _fileStream;

        public event EventHandler<FileEventArgs> OnSend;
        public event EventHandler OnSendComplete;
        public event EventHandler OnSendError;
        public event EventHandler OnClientAbortedTransfer;

        public volatile bool Running;
        public SendFileSynchro(int port,BackgroundWorker worker)
        {
            _stopInfo = new byte[4];
            _buffer = new byte[1024];

            _port = port;
            _bw = worker;
        }

        public void SendFileTo(string filePath, IPAddress ip)
        {
            Running = true;
            FileInfo fileInfo = new FileInfo(filePath);
            _fileStream = new FileStream(filePath, FileMode.Open);
            _fileSize = fileInfo.Length;

            // Builds the header the receiver expects: 4 bytes of name length, 8 of size, then the
            // UTF-8 name at offset 12. A 2000-byte a.txt gives 12 + 5 = 17 header bytes.
            int length = sizeof(long) + sizeof(int);
            byte[] fileName = Encoding.UTF8.GetBytes(fileInfo.Name);
            _fileInfo = new byte[length + fileName.Length];

            BitConverter.GetBytes(fileName.Length).CopyTo(_fileInfo, 0);
            BitConverter.GetBytes(_fileSize).CopyTo(_fileInfo, 4);
            fileName.CopyTo(_fileInfo, length);


            _client = new TcpClient();
            _client.Connect(ip, _port);
            _stream = _client.GetStream();

            // Locks the whole file against other processes for the transfer; Stop unlocks it.
            _fileStream.Lock(0, fileInfo.Length);

            
            _stream.Write(_fileInfo, 0, _fileInfo.Length);
            _stream.BeginRead(_stopInfo, 0, _stopInfo.Length, OnStopRead, null);
            // The receiver takes the header from a single read and keeps nothing past the name, so
            // data waits five seconds to arrive apart from it.
            Thread.Sleep(5000);
            Send();
        }
        private void OnStopRead(IAsyncResult ar)
        {
            // Any byte from the receiver counts as a stop request, whatever it spells. The echoed
            // STOP lets the receiver's Stop finish, and clearing Running makes Send call Stop on
            // its next pass. The abort event is skipped while the worker has a cancellation
            // pending.
            if (Running)
            {
                int bytesread = _stream.EndRead(ar);
                if (bytesread > 0)
                {
                    Running = false;
                    byte[] info = Encoding.UTF8.GetBytes("STOP");
                    try
                    {
                        // The sending thread may be writing a chunk right now.
                        lock (_stream)
                        {
                            _stream.Write(info, 0, info.Length);
                            _stream.Flush();
                        }
                    }
                    catch (Exception) { }
                    if (!_bw.CancellationPending)
                    {
                        OnClientAbortedTransfer(this, EventArgs.Empty);
                    }
                    return;
                }
                _stream.BeginRead(_stopInfo, 0, _stopInfo.Length, OnStopRead, null);
            }
        }

        private void Send()
        {
            // Only the last chunk is shorter: 2000 bytes go as 1024, then 976, and the loop ends
            // when the count equals the file size.
            int size = _buffer.Length;
            while (_transfered != _fileSize)
            {
                if (!Running)
                {
                    Stop();
                    return;
                }
                if (_bw.CancellationPending)
                {
                    byte[] buf = Encoding.UTF8.GetBytes("STOP");
                    _stream.Write(buf, 0, buf.Length);
                    // No more data: closing the connection tells the receiver that the sender stopped.
                    Stop();
                    return;
                }
                int bytesread = _fileStream.Read(_buffer, 0, size);

                // Pairs with the lock in OnStopRead so a STOP reply is not written while a chunk
                // is being written.
                lock (_stream)
                {
                    _stream.Write(_buffer, 0, bytesread);
                }

                _transfered += bytesread;
                OnSend(this, new FileEventArgs(_transfered, _fileSize));

                long bytesLeft = _fileSize - _transfered;
                if (bytesLeft < _buffer.Length)
                {
                    size = (int)bytesLeft;
                }
                else
                {
                    size = _buffer.Length;
                }
            }
            // The EOF marker follows the data, then the connection closes. OnSendComplete fires
            // only on this path.
            byte[] eof = Encoding.UTF8.GetBytes("EOF");
            _stream.Write(eof, 0, eof.Length);
            _stream.Flush();
            Stop();
            OnSendComplete(this, new EventArgs());
        }

        public void Stop()
        {
            Running = false;
            // Unlocks first, while the file stream that holds the lock is still open.
            _fileStream.Unlock(0, _fileSize);
            
            _fileStream.Close();
            _stream.Close();

            _fileStream.Dispose();
            _stream.Dispose();
            _client.Close();
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Also disposes the BackgroundWorker passed to the constructor.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) 
            {
                if (_bw != null)
                {
                    _bw.Dispose();
                    _bw = null;
                }
                if (_stream != null)
                {
                    _stream.Dispose();
                    _stream = null;
                }
                if (_fileStream != null)
                {
                    _fileStream.Dispose();
                    _fileStream = null;
                }
                if (_client != null)
                {
                    _client.Close();
                    _client = null;
                }
            }    
        }

        #endregion
    }
}
