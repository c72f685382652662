/*
 * Keeps one shared Communication object that exchanges Packet objects with other users. Broadcasts
 * go out as single UDP datagrams and are read by a blocking receive loop. Directed packets travel
 * over one short TCP connection each, accepted asynchronously. Both paths deserialize through
 * PacketBinder and pass the result to ReadPacket, which dispatches on PacketType to handlers that
 * update the shared UserDatabase and raise events. Two timers started at construction send Confirm
 * packets to every known user and drop users silent for more than five minutes. CreateInstance has
 * to run before GetInstance.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Model;
using System.Timers;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Configuration;

namespace Controller
{
    public delegate void OnReceiveHandler(string ip, int port, PacketType type);

    /// <summary>
    /// Tells a subscriber of OnPortUsedError which protocol and port could not be bound; ListenTCP
    /// and ListenUDP raise it.
    /// </summary>
    public class PortEventArgs : EventArgs
    {
        public enum EProtocol
        {
            UDP,TCP
        }
        public int Port { get; private set; } 
        public EProtocol Protocol { get; private set; }
        public PortEventArgs(EProtocol protocol, int port)
        {
            Port = port;
            Protocol = protocol;
        }
    }

    /// <summary>
    /// Lets the formatter make only the types that packets carry, so that data from the network
    /// creates no other object.
    /// </summary>
    class PacketBinder : SerializationBinder
    {
        /// <summary>
        /// Every type a packet graph may contain has to be listed here, or deserialization fails
        /// with SerializationException.
        /// </summary>
        static readonly Type[] _allowed = { typeof(Packet), typeof(PacketType), typeof(User), typeof(MessageEx), typeof(SendFileInfo),
                                            typeof(Guid), typeof(IPAddress), typeof(AddressFamily), typeof(IntPtr) };

        /// <summary>
        /// Matches on the full type name only and ignores the assembly name from the stream. A
        /// rejected name aborts the whole Deserialize call, and both listen paths swallow that
        /// exception.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = _allowed.FirstOrDefault(t => t.FullName == typeName);
            if (type == null)
                throw new SerializationException("Unexpected type " + typeName);
            return type;
        }
    }

    public class Communication : IDisposable
    {

        /// <summary>
        /// Set once by CreateInstance and never cleared, not even by Dispose.
        /// </summary>
        private static Communication _instance;
        /// <summary>
        /// Empty when no interface id was given; GetIPv4Address then falls back to a DNS lookup.
        /// </summary>
        private string _networkInterfaceId;
        /// <summary>
        /// Packets are sent to and received on these same port numbers, so every peer has to use
        /// the same values.
        /// </summary>
        private int _udpPort;
        private int _tcpPort;
        private System.Timers.Timer _countdownTimer;
        private System.Timers.Timer _confirmTimer;

        TcpListener _listener;

        /// <summary>
        /// Events are raised on whatever thread got the packet or the tick: an accept callback, the
        /// thread running ListenUDP, or a timer thread.
        /// </summary>
        public event EventHandler<MessageExEventArgs> OnMessageArrive;
        public event EventHandler<SendFileInfoEventArgs> OnFileInfoRecieved;
        public event EventHandler<FileResponseEventArgs> OnFileResponse;
        public event EventHandler<UserEventArgs> OnUserLoggedIn;
        public event EventHandler<UserEventArgs> OnUserLoggedOut;
        public event EventHandler<PortEventArgs> OnPortUsedError;

        /// <summary>
        /// Binds a UdpClient to the port and closes it again. Only AddressAlreadyInUse reports the
        /// port as taken; any other SocketException is ignored and the port counts as free.
        /// </summary>
        public static bool TestUDPPort(int udpPort)
        {
            UdpClient udpClient = null;
            try
            {
                udpClient = new UdpClient(udpPort);
                udpClient.Close();
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Connects to this machine's own IPv4 address. A refused connection means nothing listens
        /// there, so the port is free; a completed one means it is in use. An out-of-range port
        /// counts as taken, and other socket errors propagate. RecieveFileSynchro.GetPort relies on
        /// this.
        /// </summary>
        public static bool TestTCPPort(int tcpPort)
        {
            IPAddress ipAdr = GetIPv4Address();
            try
            {
                using (Socket sck = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    sck.Connect(ipAdr, tcpPort);

                    if (sck.Connected)
                        return false;
                    else
                        sck.Close();
                }
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    return true;
                }
                else
                    throw;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            return false;
        }
        public static IPAddress GetIPv4Address()
        {
            IPAddress ipAdr = null;
            // With an interface id set, keeps the last IPv4 unicast address of the matching
            // interface and returns null if none is found, without trying DNS.
            if (_instance != null && _instance._networkInterfaceId != string.Empty)
            {
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach(var iface in interfaces)
                {
                    if (iface.Id == _instance._networkInterfaceId)
                    {
                        IPInterfaceProperties properties = iface.GetIPProperties();
                        foreach (var unicastAddress in properties.UnicastAddresses)
                        {
                            if (unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                ipAdr = unicastAddress.Address;
                            }
                        }
                    }
                }
                return ipAdr;
            }
            string pattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            string strHostName = Dns.GetHostName();
            IPHostEntry ipEntry = Dns.GetHostEntry(strHostName);
            IPAddress[] addr = ipEntry.AddressList;
            foreach (IPAddress ip in addr)
            {
                if (Regex.IsMatch(ip.ToString(), pattern))
                {
                    ipAdr = ip;
                }
            }
            return ipAdr;
        }
        /// <summary>
        /// The timers start at once, before any listener runs, and every tick calls
        /// UserDatabase.GetInstance(). Intervals arrive here in milliseconds.
        /// </summary>
        private Communication(int udpPort, int tcpPort, int countdownInterval, int confirmInterval)
        {
            _networkInterfaceId = string.Empty;
            _udpPort = udpPort;
            _tcpPort = tcpPort;
            _confirmTimer = new System.Timers.Timer(confirmInterval);
            _confirmTimer.Elapsed += new ElapsedEventHandler(_confirmTimer_Elapsed);
            _confirmTimer.Start();
            _countdownTimer = new System.Timers.Timer(countdownInterval);
            _countdownTimer.Elapsed += new ElapsedEventHandler(_countdownTimer_Elapsed);
            _countdownTimer.Start();      
        }
        /// <summary>
        /// Keeps the interface id so that GetIPv4Address reads addresses from that interface only.
        /// </summary>
        private Communication(string networkInterfaceId,int udpPort, int tcpPort, int countdownInterval, int confirmInterval)
        {
            _networkInterfaceId = networkInterfaceId;
            _udpPort = udpPort;
            _tcpPort = tcpPort;
            _confirmTimer = new System.Timers.Timer(confirmInterval);
            _confirmTimer.Elapsed += new ElapsedEventHandler(_confirmTimer_Elapsed);
            _confirmTimer.Start();
            _countdownTimer = new System.Timers.Timer(countdownInterval);
            _countdownTimer.Elapsed += new ElapsedEventHandler(_countdownTimer_Elapsed);
            _countdownTimer.Start();
        }
        /// <summary>
        /// Only the first call builds the instance; later calls are ignored even if their ports
        /// differ. Intervals are given in seconds, so 30 becomes a 30000 ms timer.
        /// </summary>
        public static void CreateInstance(int udpPort, int tcpPort, int countdownInterval, int confirmInterval)
        {
            if (_instance == null)
            {
                _instance = new Communication(udpPort, tcpPort, countdownInterval * 1000,confirmInterval * 1000);
            }
        }
        public static void CreateInstance(string networkInterfaceId,int udpPort, int tcpPort, int countdownInterval, int confirmInterval)
        {
            if (_instance == null)
            {
                _instance = new Communication(networkInterfaceId, udpPort, tcpPort, countdownInterval * 1000, confirmInterval * 1000);
            }
        }
        public static Communication GetInstance()
        {
            if (_instance == null)
            {
                throw new NullReferenceException("Singleton instance does not exist");
            }
            return _instance;
        }
        /// <summary>
        /// A SendPacket to an unreachable user swallows the socket error, so the loop goes on. Each
        /// receiver refreshes the sender's LastActivity through UserConfirm.
        /// </summary>
        private void _confirmTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UserDatabase db = UserDatabase.GetInstance();
            User[] users = db.ToArray();
            foreach (var user in users)
            {
                SendPacket(Packet.PreparePacket(db.CurrentUser, user, PacketType.Confirm, null), user);
            }
        }
        private void _countdownTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UserDatabase db = UserDatabase.GetInstance();
            User[] users = db.ToArray();
            foreach (var user in users)
            {
                // The limit is fixed, whatever the timer intervals are. A user last heard 5.5
                // minutes ago is logged out at this tick, and one heard 4 minutes ago stays.
                if (DateTime.Now.Subtract(user.LastActivity).TotalMinutes > 5)
                {
                    UserLoggedOut(user);
                }
            }
        }
        public void SendMessage(User to, MessageEx message)
        {
            Packet packet = Packet.PreparePacket(UserDatabase.GetInstance().CurrentUser, to, PacketType.Message, message);
            SendPacket(packet, to);
        }
        /// <summary>
        /// Opens a new connection per packet to the receiver's address on this instance's TCP port;
        /// the receiver reads exactly one packet per connection. A SocketException is dropped, so
        /// the caller learns nothing of a failed send.
        /// </summary>
        public void SendPacket(Packet packet, User reciever)
        {
            TcpClient tcpClient = new TcpClient();
            tcpClient.SendTimeout = 5000;
            try
            {
                tcpClient.Connect(new IPEndPoint(reciever.IP, _tcpPort));
                if (tcpClient.Connected)
                {
                    NetworkStream netStream = tcpClient.GetStream();
                    BinaryFormatter formater = new BinaryFormatter();
                    formater.Serialize(netStream, packet);
                    netStream.Close();
                }
            }
            catch (SocketException)
            {
            }
            finally
            {
                tcpClient.Close();
            }
        }
        #region AsyncTCP
        /// <summary>
        /// Returns at once, and connections are handled in OnAccept callbacks. A bind failure
        /// raises OnPortUsedError instead of throwing.
        /// </summary>
        public void ListenTCP()
        {
            try
            {
                _listener = new TcpListener(IPAddress.Any, _tcpPort);
                _listener.Start();
                _listener.BeginAcceptTcpClient(new AsyncCallback(OnAccept), null);
            }
            catch (SocketException)
            {
                OnPortUsedError(this,new PortEventArgs(PortEventArgs.EProtocol.TCP,_tcpPort));
            }
        }
        /// <summary>
        /// Begins the next accept before reading this client, so a slow sender does not hold up
        /// other connections. All exceptions are swallowed, rejected types and failing handlers
        /// included. If EndAcceptTcpClient itself throws, no further accept is begun.
        /// </summary>
        private void OnAccept(IAsyncResult ar)
        {
            try
            {
                TcpClient client = _listener.EndAcceptTcpClient(ar);
                _listener.BeginAcceptTcpClient(new AsyncCallback(OnAccept), null);
                ProcessClient(client);
            }
            catch (Exception) { }
        }
        private void ProcessClient(TcpClient client)
        {
            NetworkStream netStream = client.GetStream(); 
            ReadPacket(GetPacket(netStream));
        }
        #endregion
        #region AsyncUDP
        /// <summary>
        /// The whole packet has to fit in one datagram. A BroadcastAddress setting that cannot be
        /// parsed makes IPAddress.Parse throw FormatException.
        /// </summary>
        public void BroadCastPacket(Packet packet)
        {
            MemoryStream memStream = new MemoryStream();
            IPAddress broadCastAddress = IPAddress.Broadcast;
            // The program's config file may point the broadcast elsewhere (127.0.0.1 keeps it on this machine).
            if (ConfigurationManager.AppSettings["BroadcastAddress"] != null)
                broadCastAddress = IPAddress.Parse(ConfigurationManager.AppSettings["BroadcastAddress"]);

            BinaryFormatter formater = new BinaryFormatter();

            try
            {
                UdpClient udpClient = new UdpClient();
                formater.Serialize(memStream, packet);
                memStream.Seek(0, SeekOrigin.Begin);
                byte[] buffer = memStream.ToArray();
                udpClient.Send(buffer, buffer.Length, new IPEndPoint(broadCastAddress, _udpPort));
                udpClient.Close();
            }
            finally
            {
                memStream.Close();
            }
        }       
        /// <summary>
        /// Blocks its calling thread for good, so it needs a thread of its own. A bind conflict
        /// raises OnPortUsedError; any other SocketException ends the loop without notice.
        /// </summary>
        public void ListenUDP()
        {
            try
            {
                UdpClient listener = new UdpClient(_udpPort);
                IPEndPoint groupEP = new IPEndPoint(IPAddress.Any, _udpPort);
                while(true)
                {
                    byte[] data = listener.Receive(ref groupEP);
                    // A datagram that is no packet, or a handler that fails, must not end the listening.
                    try
                    {
                        ReadPacket(GetPacket(data));
                    }
                    catch (Exception) { }
                }     
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    OnPortUsedError(this, new PortEventArgs(PortEventArgs.EProtocol.UDP, _udpPort));
                }
            }
        }
        #endregion
        /// <summary>
        /// If the root object is an allowed type other than Packet, the cast throws
        /// InvalidCastException.
        /// </summary>
        private static Packet GetPacket(byte[] byteArray)
        {
            MemoryStream memStream = new MemoryStream();
            BinaryFormatter formater = new BinaryFormatter();
            formater.Binder = new PacketBinder();
            try
            {
                memStream.Write(byteArray, 0, byteArray.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                return (Packet)formater.Deserialize(memStream);
            }
            finally
            {
                memStream.Close();
            }
        }
        /// <summary>
        /// The timeouts make a sender that stalls mid-packet fail the read instead of holding the
        /// callback thread; the stream is closed in every case.
        /// </summary>
        private static Packet GetPacket(NetworkStream netStream)
        {
            netStream.ReadTimeout = 5000;
            netStream.WriteTimeout = 5000;
            BinaryFormatter formater = new BinaryFormatter();
            formater.Binder = new PacketBinder();
            try
            {
                return (Packet)formater.Deserialize(netStream);
            }
            finally
            {
                netStream.Close();
            }
        }
        /// <summary>
        /// Payload casts have to match the sender's data: Hello and Bye carry a User, Message a
        /// MessageEx, the file types a SendFileInfo, and Confirm only its From. An unknown type
        /// value is read as a message. Every case except Hello and Bye goes through UserConfirm, so
        /// a packet from an unknown sender can log that sender in.
        /// </summary>
        private void ReadPacket(Packet packet)
        {
            switch (packet.Type)
            {
                case PacketType.Hello:
                    UserLoggedIn((User)packet.Data);
                    break;
                case PacketType.Bye:
                    UserLoggedOut((User)packet.Data);
                    break;
                case PacketType.Confirm:
                    UserConfirm(packet.From);
                    break;
                case PacketType.Message:
                    MessageArrive((MessageEx)packet.Data);
                    break;
                case PacketType.FileInfo:
                    RecievedFileInfo((SendFileInfo)packet.Data, packet.From);
                    break;
                case PacketType.FileAccept:
                    FileAccept((SendFileInfo)packet.Data, packet.From);
                    break;
                case PacketType.FileDeny:
                    FileDeny((SendFileInfo)packet.Data, packet.From);
                    break;
                default:
                    MessageArrive((MessageEx)packet.Data);
                    break;
            }
        }

        private void RecievedFileInfo(SendFileInfo fileInfo, User from)
        {
            UserConfirm(from);
            OnFileInfoRecieved(this, new SendFileInfoEventArgs(fileInfo));
        }
        private void FileAccept(SendFileInfo fileInfo, User from)
        {
            UserConfirm(from);
            // Accept and deny share OnFileResponse, and the bool tells them apart.
            OnFileResponse(this, new FileResponseEventArgs(fileInfo, true));
        }
        private void FileDeny(SendFileInfo fileInfo, User from)
        {
            UserConfirm(from);
            OnFileResponse(this, new FileResponseEventArgs(fileInfo, false));
        }
        /// <summary>
        /// Ignores null and the local user. An ArgumentException from Find is taken to mean the
        /// user is not known. The event fires from finally, so subscribers hear of the user whether
        /// or not the database held it.
        /// </summary>
        private void UserLoggedOut(User user)
        {
            UserDatabase db = UserDatabase.GetInstance();
            if (user != null && user.UserGUID != db.CurrentUser.UserGUID)
            {
                try
                {
                    User tempUser = db.Find(user.UserGUID);
                    if (tempUser != null)
                    {
                        db.Delete(tempUser);
                    }
                }
                catch (ArgumentException)
                {
                }
                finally
                {
                    OnUserLoggedOut(this, new UserEventArgs(user));
                }
            }
        }
        /// <summary>
        /// Answers a newcomer with this user's own Hello sent directly over TCP, then stores the
        /// newcomer and raises the event. The Exists check means that once both sides hold each
        /// other, further Hellos between them are ignored.
        /// </summary>
        private void UserLoggedIn(User user)
        {
            UserDatabase db = UserDatabase.GetInstance();
            if (user != null && user.UserGUID != db.CurrentUser.UserGUID && !db.Exists(user))
            {
                SendPacket(Packet.PreparePacket(db.CurrentUser, null, PacketType.Hello, db.CurrentUser), user);
                db.Add(user);
                OnUserLoggedIn(this, new UserEventArgs(user));
            }
        }
        private void MessageArrive(MessageEx message)
        {
            // The sender comes from the message itself, not from the packet's From.
            UserConfirm(message.From);
            OnMessageArrive(this, new MessageExEventArgs(message));
        }
        /// <summary>
        /// A known user gets a fresh LastActivity, which keeps the countdown timer from dropping
        /// it. If Find throws ArgumentException, the user goes through UserLoggedIn; if Find
        /// returns null, nothing changes.
        /// </summary>
        private void UserConfirm(User user)
        {
            UserDatabase db = UserDatabase.GetInstance();
            User foundUser = null;
            try
            {
                foundUser = db.Find(user.UserGUID);
            }
            catch (ArgumentException)
            {
                UserLoggedIn(user);
            }
            if (foundUser != null)
            {
                foundUser.LastActivity = DateTime.Now;             
            }
        }
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only the timers. The listeners stay open and _instance still points here, so a
        /// later CreateInstance builds nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_confirmTimer != null)
                {
                    _confirmTimer.Stop();
                    _confirmTimer.Dispose();
                    _confirmTimer = null;
                }
                if (_countdownTimer != null)
                {
                    _countdownTimer.Stop();
                    _countdownTimer.Dispose();
                    _countdownTimer = null;
                }
            }
        }
        #endregion
    }
}
