/*
 * xUnit tests that drive a running program through a shared AppFixture and read its main form's
 * controls on the UI thread through OnUi. They check the labels and TCP port after the first
 * start, a second start in its own AppDomain that meets the taken port, Hello and Bye broadcasts
 * that add and remove a peer from the contact list, and configuration round trips through
 * Config.xml and the registry. Tests that rewrite Config.xml restore its earlier text in a finally
 * block.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Controller;
using Model;
using View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the "App" collection share one AppFixture instance, and xUnit does not run them in
    /// parallel with each other.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Joins the text of every item in listView1 with "|", so contacts "A" and "B" give "A|B",
        /// and callers test for a name with a substring check.
        /// </summary>
        private string ContactList()
        {
            return _app.OnUi(() => string.Join("|", ((ListView)_app.Main.Controls.Find("listView1", true)[0]).Items.Cast<ListViewItem>().Select(i => i.Text)));
        }

        [Fact]
        public void FirstStartWithConfigXmlShowsUserNameAndListensOnItsPorts()
        {
            // label1 must hold the user name "Tester" and label2 the address 127.0.0.1.
            Assert.Equal("Tester", _app.OnUi(() => _app.Main.Controls.Find("label1", true)[0].Text));
            Assert.Equal("127.0.0.1", _app.OnUi(() => _app.Main.Controls.Find("label2", true)[0].Text));
            // TestTCPPort answers false when something already listens on the port.
            Assert.False(Communication.TestTCPPort(AppFixture.TcpPort));
        }

        /// <summary>
        /// A second program in an AppDomain of its own, which has its own Communication and
        /// UserDatabase, started as Program starts it from the fixture's working folder.
        /// </summary>
        public class SecondProgram : MarshalByRefObject
        {
            /// <summary>
            /// Set on the UI thread below and read by the calling thread only after the Shown event
            /// has been awaited.
            /// </summary>
            private ExMain _main;

            public string StartAndReadThePortError()
            {
                // Binding the taken port once here readies the code, so the program's listener fails
                // at once.
                try
                {
                    new TcpListener(IPAddress.Any, AppFixture.TcpPort).Start();
                }
                catch (SocketException)
                {
                }
                // Signalled from the form's Shown handler, so the caller waits until the window is
                // up before it searches for the message box.
                ManualResetEvent shown = new ManualResetEvent(false);
                Thread ui = new Thread(() =>
                {
                    _main = new ExMain();
                    _main.Shown += (s, e) => shown.Set();
                    Application.Run(_main);
                });
                // WinForms needs an STA thread, and as a background thread it does not keep the
                // process alive.
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                shown.WaitOne(TimeSpan.FromSeconds(60));

                // Application.OpenForms is read through _main.Invoke so that the search runs on
                // the form's own thread, and only a visible form with the port error caption
                // counts.
                Func<Form> findBox = () => (Form)_main.Invoke(new Func<Form>(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Chyba - port obsazen")));
                Form box = null;
                AppFixture.WaitFor(() => (box = findBox()) != null);
                string text = AppFixture.MessageBoxText(box);
                // The box is closed and its disappearance awaited before Application.Exit ends the
                // message loop, and only the text string returns to the caller's domain.
                _main.Invoke(new Action(box.Close));
                AppFixture.WaitFor(() => findBox() == null);
                _main.Invoke(new Action(Application.Exit));
                return text;
            }
        }

        [Fact]
        public void SecondStartOnTheSameTcpPortShowsThePortError()
        {
            // The same TCP port, but a UDP port of its own, so that a socket the unload leaves open
            // takes none of the fixture's broadcasts.
            string saved = File.ReadAllText("Config.xml");
            NameValueCollection config = Configuration.LoadFromXML();
            // With a fixture UdpPort of 5000, for example, the second program would listen on
            // 5003.
            config["UdpPort"] = (AppFixture.UdpPort + 3).ToString();
            Configuration.SaveToXML(config);
            // The new domain reuses this domain's setup, so it sees the same base folder and
            // Config.xml.
            AppDomain domain = AppDomain.CreateDomain("second", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // SecondProgram derives from MarshalByRefObject, so this returns a proxy and the
                // method runs inside the second domain.
                SecondProgram second = (SecondProgram)domain.CreateInstanceAndUnwrap(typeof(SecondProgram).Assembly.FullName, typeof(SecondProgram).FullName);
                Assert.Equal("Zvolený TCP port je již obsazený, zvolte prosím jiný port", second.StartAndReadThePortError());
            }
            finally
            {
                // Config.xml is restored before the domain is unloaded, and both steps happen even
                // if the assertion fails.
                File.WriteAllText("Config.xml", saved);
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// A serializable type that no packet carries, which tells whether it was made.
        /// </summary>
        [Serializable]
        public class Foreign
        {
            /// <summary>
            /// This static field has its own copy in each AppDomain and becomes true only when the
            /// OnDeserialized callback runs on a Foreign instance here.
            /// </summary>
            public static bool Made;

            [OnDeserialized]
            private void Deserialized(StreamingContext context)
            {
                Made = true;
            }
        }

        [Fact]
        public void HelloAndByeBroadcastsLogAnotherUserInAndOut()
        {
            Communication comm = Communication.GetInstance();
            User peer = new User("Peer", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());
            User loggedIn = null, loggedOut = null;
            // The GUID check ignores events for any other user, such as the fixture's own user.
            EventHandler<UserEventArgs> onIn = (s, e) => { if (e.User.UserGUID == peer.UserGUID) loggedIn = e.User; };
            EventHandler<UserEventArgs> onOut = (s, e) => { if (e.User.UserGUID == peer.UserGUID) loggedOut = e.User; };
            // Both handlers are removed in finally so that later tests do not keep them attached
            // to the singleton.
            comm.OnUserLoggedIn += onIn;
            comm.OnUserLoggedOut += onOut;
            try
            {
                // Data that is no packet: the listeners make nothing of it and go on.
                MemoryStream foreign = new MemoryStream();
                new BinaryFormatter().Serialize(foreign, new Foreign());
                using (UdpClient udp = new UdpClient())
                {
                    // Three loose bytes and a serialized Foreign are sent to the listening UDP
                    // port as input that is not a packet.
                    udp.Send(new byte[] { 1, 2, 3 }, 3, "127.0.0.1", AppFixture.UdpPort);
                    udp.Send(foreign.ToArray(), (int)foreign.Length, "127.0.0.1", AppFixture.UdpPort);
                }
                using (TcpClient tcp = new TcpClient("127.0.0.1", AppFixture.TcpPort))
                {
                    tcp.GetStream().Write(foreign.ToArray(), 0, (int)foreign.Length);
                    // The program closes the connection once it has read the packet.
                    try
                    {
                        // The blocking read returns once the program closes the connection, and an
                        // IOException from a reset connection is ignored.
                        tcp.GetStream().Read(new byte[1], 0, 1);
                    }
                    catch (IOException)
                    {
                    }
                }

                comm.BroadCastPacket(Packet.PreparePacket(peer, null, PacketType.Hello, peer));
                AppFixture.WaitFor(() => loggedIn != null);
                Assert.Equal("Peer", loggedIn.UserName);
                Assert.Contains("Peer", ContactList());
                // Makes sure that no Foreign object was deserialized in this domain from the bytes
                // sent above.
                Assert.False(Foreign.Made);

                comm.BroadCastPacket(Packet.PreparePacket(peer, null, PacketType.Bye, peer));
                AppFixture.WaitFor(() => loggedOut != null);
                // The list is polled separately because its update can come after the logout event
                // has fired.
                AppFixture.WaitFor(() => !ContactList().Contains("Peer"));
            }
            finally
            {
                comm.OnUserLoggedIn -= onIn;
                comm.OnUserLoggedOut -= onOut;
            }
        }

        [Fact]
        public void SettingsConfigurationRoundTripsThroughXmlAndRegistry()
        {
            NameValueCollection config = _app.OnUi(() => new Settings(Configuration.LoadFromXML()).Configuration);
            // Adds the Guid from the fixture's Source before the configuration is saved.
            config.Add("Guid", _app.Source["Guid"]);

            Configuration.SaveToXML(config);
            NameValueCollection fromXml = Configuration.LoadFromXML();
            Configuration.SaveToRegistry(config);
            NameValueCollection fromRegistry = Configuration.LoadFromRegistry();

            // The XML must come back with exactly 17 entries, and each key in Source must match in
            // both the XML and the registry copies.
            Assert.Equal(17, fromXml.Count);
            foreach (string key in _app.Source.AllKeys)
            {
                Assert.Equal(_app.Source[key], fromXml[key]);
                Assert.Equal(_app.Source[key], fromRegistry[key]);
            }
        }

        [Fact]
        public void LoadFromXmlRefusesASettingWithoutItems()
        {
            string saved = File.ReadAllText("Config.xml");
            try
            {
                // A Setting element with no items must make LoadFromXML throw a FormatException.
                File.WriteAllText("Config.xml", "<LanIMSettings><Setting /></LanIMSettings>");
                Assert.Throws<FormatException>(() => Configuration.LoadFromXML());
            }
            finally
            {
                File.WriteAllText("Config.xml", saved);
            }
        }
    }
}
