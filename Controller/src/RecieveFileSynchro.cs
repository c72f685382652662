/*
 * Receives one file over its own TCP connection, synchronously on the calling thread. ListenTCP
 * waits for a single sender, and Read takes a header of name length, file size and name. It then
 * writes the announced number of bytes under FilePath and waits for an EOF marker, reporting
 * progress after each chunk. Cancelling the BackgroundWorker leads to Stop, which sends STOP and
 * waits for the sender to echo it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.ComponentModel;

namespace Controller
{
    public class RecieveFileSynchro : IDisposable
    {

        int _port;
        byte[] _buffer;
        long _fileSize;
        long _transfered;
        string _fileName;

        NetworkStream _stream;
        FileStream _fileStream;
        TcpListener _listener;
        BackgroundWorker _bw;

        public event EventHandler<FileEventArgs> OnRecieve;
        public event EventHandler OnRecieveComplete;
        public event EventHandler OnRecieveError;
        public event EventHandler OnServerAbortedTransfer;
        /// <summary>
        /// Shared by all receivers. Left empty, Path.Combine yields the bare file name, so files
        /// land in the current directory.
        /// </summary>
        public static string FilePath { get; set; }
        public string FullFilePath { get; private set; }
        public bool Running { get; private set; }
        static RecieveFileSynchro()
        {
            FilePath = string.Empty;
        }
        public RecieveFileSynchro(int port, BackgroundWorker bw)
        {
            _buffer = new byte[1024];
            _port = port;
            _bw = bw;
        }
        public void ListenTCP()
        {
            // Accepts one connection only; Completed or Stop stops the listener again.
            _listener = new TcpListener(IPAddress.Any, _port);
            _listener.Start();

            ProcessClient(_listener.AcceptTcpClient());
        }
        void ProcessClient(TcpClient client)
        {
            Running = true;
            _stream = client.GetStream();  
            Read();
        }
        void Read()
        {
            _stream.Read(_buffer, 0, _buffer.Length);  
            // Header in machine byte order: bytes 0 to 3 hold the name length, 4 to 11 the size,
            // and the UTF-8 name starts at 12. A 2000-byte a.txt gives 5, 2000 and five name
            // bytes. GetFileName drops any directory the sender put in the name.
            int nameLen = BitConverter.ToInt32(_buffer, 0);
            _fileSize = BitConverter.ToInt64(_buffer, 4);
            int fileInfoLen = 12;
            _fileName = Path.GetFileName(Encoding.UTF8.GetString(_buffer, fileInfoLen, nameLen));
            FullFilePath = Path.Combine(FilePath,_fileName);
            // An existing file with the same name is overwritten.
            _fileStream = new FileStream(FullFilePath, FileMode.Create);

            while (_transfered != _fileSize)
            {
                if (_bw.CancellationPending)
                {
                    Stop();
                    return;
                }
                long bytesLeft = _fileSize - _transfered;
                int size = 0;
                // Asking for no more than the bytes still due keeps the trailing EOF out of the
                // file. For 2000 bytes the reads ask for 1024, then 976.
                if(bytesLeft < _buffer.Length)
                {
                    size = (int)bytesLeft;
                }
                else
                {
                    size = _buffer.Length;
                }
                int bytesread = _stream.Read(_buffer, 0, size);
                // Every byte read here is file data, whatever it spells: a sender that stops closes
                // the connection before the whole file has come.
                if (bytesread == 0)
                {
                    Stop();
                    OnServerAbortedTransfer(this, EventArgs.Empty);
                    return;
                }
                _fileStream.Write(_buffer, 0, bytesread);
                _fileStream.Flush();
                _transfered += bytesread;          
                OnRecieve(this, new FileEventArgs(_transfered, _fileSize));       
            }

            // A fresh zeroed buffer keeps leftover file bytes from passing as the marker. The wait
            // ends on a chunk that starts with EOF, or on a closed stream.
            _buffer = new byte[1024];
            while (Encoding.UTF8.GetString(_buffer, 0, 3) != "EOF")
            {
                if (_stream.Read(_buffer, 0, _buffer.Length) == 0)
                    break;
            }
            Completed();
        }
        /// <summary>
        /// The only path that raises OnRecieveComplete; Stop ends a transfer without it.
        /// </summary>
        public  void Completed()
        {
            _fileStream.Close();
            _stream.Close();
            _listener.Stop();
            Running = false;
            OnRecieveComplete(this, EventArgs.Empty);
        }
        public void Stop()
        {
            _fileStream.Close();
            byte[] info = Encoding.UTF8.GetBytes("STOP");
            _stream.Write(info, 0, info.Length);
            _stream.Flush();
            string resp = string.Empty;
            // The answer may come after data still on its way, at any offset: a closed stream ends
            // the wait too.
            do
            {
                if (_stream.Read(info, 0, info.Length) == 0)
                    break;
                resp = Encoding.UTF8.GetString(info);
            } while (resp != "STOP");

            _stream.Close();

            _listener.Stop();

            Running = false;
        }
        /// <summary>
        /// Returns the first of the eight ports 9092 to 9099 that TestTCPPort finds free, and
        /// throws when all are taken.
        /// </summary>
        public static int GetPort()
        {
            int[] ports = new int[] { 9092, 9093, 9094, 9095, 9096, 9097, 9098, 9099 };
            int lastRet = 0;
            foreach (var port in ports)
            {
                if (Communication.TestTCPPort(port))
                {
                    return port;
                }
            }
            if(lastRet == 0)
            {
                throw new Exception("No free ports");
            }
            return lastRet;
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Also disposes the BackgroundWorker passed to the constructor; the listener is not
        /// touched.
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
            }    
        }

        #endregion
    }
}
