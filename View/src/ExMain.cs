/*
 * Main window of the messenger. It loads the settings, or has the user create them on first start,
 * then sets up the Communication and UserDatabase singletons, starts TCP and UDP listening on
 * background workers and broadcasts a Hello packet. Communicator events are passed to the UI
 * thread with Invoke. There they become contact-list updates, conversation windows, notification
 * popups and file-transfer dialogs. Open conversation, send-file and receive-file windows are kept
 * in three lists so that later events can find them, by contact GUID or by window handle. Closing
 * the form closes those windows, empties the temp folder and broadcasts Bye.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Net.Sockets;
using Model;
using Controller;

namespace View
{
    public class ExMain : Form
    {
        #region Designer
        /// <summary>
        /// Owns the tooltip, tray icon, image list and both context menus created with it, so
        /// Dispose releases them all together.
        /// </summary>
        private IContainer components;
        private ToolTip toolTip1;
        private NotifyIcon notifyIcon1;
        private SplitContainer splitContainer1;
        private Label label1;
        private Label label2;
        private ContextMenuStrip contextMenuStrip1;
        private ListView listView1;
        private ToolStripMenuItem zobrazitSkrýtToolStripMenuItem;
        private ToolStripMenuItem konecToolStripMenuItem;
        /// <summary>
        /// Image index 0 is the online icon and index 1 the offline icon; contacts are added to the
        /// list with index 0.
        /// </summary>
        private ImageList imageList1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem nastavToolStripMenuItem;
        private ToolStripMenuItem broadcastToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem poslatZprávuToolStripMenuItem;
        private ToolStripMenuItem poslatSouborToolStripMenuItem;
        private ToolStripMenuItem zobrazitHistoriiToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a fixed-size window (244x580, no maximise or minimise). A top panel fixed at
        /// 116 pixels shows the user name and IP address, and the contact list fills the panel
        /// below. contextMenuStrip1 is attached to the tray icon. contextMenuStrip2 is not attached
        /// to any control and is shown by hand on right-click in the list.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExMain));
            toolTip1 = new ToolTip(components);
            notifyIcon1 = new NotifyIcon(components);
            contextMenuStrip1 = new ContextMenuStrip(components);
            zobrazitSkrýtToolStripMenuItem = new ToolStripMenuItem();
            konecToolStripMenuItem = new ToolStripMenuItem();
            splitContainer1 = new SplitContainer();
            label2 = new Label();
            label1 = new Label();
            listView1 = new ListView();
            imageList1 = new ImageList(components);
            contextMenuStrip2 = new ContextMenuStrip(components);
            poslatZprávuToolStripMenuItem = new ToolStripMenuItem();
            poslatSouborToolStripMenuItem = new ToolStripMenuItem();
            menuStrip1 = new MenuStrip();
            nastavToolStripMenuItem = new ToolStripMenuItem();
            broadcastToolStripMenuItem = new ToolStripMenuItem();
            zobrazitHistoriiToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip1.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            contextMenuStrip2.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // notifyIcon1
            // 
            notifyIcon1.ContextMenuStrip = contextMenuStrip1;
            notifyIcon1.Icon = (Icon)resources.GetObject("notifyIcon1.Icon");
            notifyIcon1.Text = "LanIM";
            notifyIcon1.Visible = true;
            notifyIcon1.MouseDoubleClick += notifyIcon1_MouseDoubleClick;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { zobrazitSkrýtToolStripMenuItem, konecToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(149, 48);
            // 
            // zobrazitSkrýtToolStripMenuItem
            // 
            zobrazitSkrýtToolStripMenuItem.Name = "zobrazitSkrýtToolStripMenuItem";
            zobrazitSkrýtToolStripMenuItem.Size = new Size(148, 22);
            zobrazitSkrýtToolStripMenuItem.Text = "Zobrazit/Skrýt";
            zobrazitSkrýtToolStripMenuItem.Click += zobrazitSkrýtToolStripMenuItem_Click;
            // 
            // konecToolStripMenuItem
            // 
            konecToolStripMenuItem.Name = "konecToolStripMenuItem";
            konecToolStripMenuItem.Size = new Size(148, 22);
            konecToolStripMenuItem.Text = "Konec";
            konecToolStripMenuItem.Click += konecToolStripMenuItem_Click;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(label2);
            splitContainer1.Panel1.Controls.Add(label1);
            splitContainer1.Panel2.Controls.Add(listView1);
            splitContainer1.Size = new Size(228, 542);
            splitContainer1.SplitterDistance = 116;
            splitContainer1.TabIndex = 0;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Cambria", 12F);
            label2.Location = new Point(62, 81);
            label2.Name = "label2";
            label2.Size = new Size(23, 20);
            label2.TabIndex = 1;
            label2.Text = "IP";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Cambria", 16F);
            label1.Location = new Point(61, 45);
            label1.Name = "label1";
            label1.Size = new Size(107, 27);
            label1.TabIndex = 0;
            label1.Text = "Username";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // listView1
            // 
            listView1.Dock = DockStyle.Fill;
            listView1.LargeImageList = imageList1;
            listView1.Location = new Point(0, 0);
            listView1.Name = "listView1";
            listView1.Size = new Size(228, 422);
            listView1.SmallImageList = imageList1;
            listView1.TabIndex = 1;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = System.Windows.Forms.View.List;
            listView1.MouseClick += listView1_MouseClick;
            listView1.DoubleClick += listView1_DoubleClick;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "LanIM_online.ico");
            imageList1.Images.SetKeyName(1, "LanIM_offline.ico");
            // 
            // contextMenuStrip2
            // 
            contextMenuStrip2.Items.AddRange(new ToolStripItem[] { poslatZprávuToolStripMenuItem, poslatSouborToolStripMenuItem, zobrazitHistoriiToolStripMenuItem });
            contextMenuStrip2.Name = "contextMenuStrip2";
            contextMenuStrip2.Size = new Size(157, 92);
            // 
            // poslatZprávuToolStripMenuItem
            // 
            poslatZprávuToolStripMenuItem.Name = "poslatZprávuToolStripMenuItem";
            poslatZprávuToolStripMenuItem.Size = new Size(156, 22);
            poslatZprávuToolStripMenuItem.Text = "Poslat zprávu";
            poslatZprávuToolStripMenuItem.Click += poslatZprávuToolStripMenuItem_Click;
            // 
            // poslatSouborToolStripMenuItem
            // 
            poslatSouborToolStripMenuItem.Name = "poslatSouborToolStripMenuItem";
            poslatSouborToolStripMenuItem.Size = new Size(156, 22);
            poslatSouborToolStripMenuItem.Text = "Poslat soubor";
            poslatSouborToolStripMenuItem.Click += poslatSouborToolStripMenuItem_Click;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] { nastavToolStripMenuItem, broadcastToolStripMenuItem });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(228, 24);
            menuStrip1.TabIndex = 1;
            menuStrip1.Text = "menuStrip1";
            // 
            // nastavToolStripMenuItem
            // 
            nastavToolStripMenuItem.Name = "nastavToolStripMenuItem";
            nastavToolStripMenuItem.Size = new Size(71, 20);
            nastavToolStripMenuItem.Text = "Nastavení";
            nastavToolStripMenuItem.Click += nastavToolStripMenuItem_Click;
            // 
            // broadcastToolStripMenuItem
            // 
            broadcastToolStripMenuItem.Name = "broadcastToolStripMenuItem";
            broadcastToolStripMenuItem.Size = new Size(74, 20);
            broadcastToolStripMenuItem.Text = "Broadcast!";
            broadcastToolStripMenuItem.Click += broadcastToolStripMenuItem_Click;
            // 
            // zobrazitHistoriiToolStripMenuItem
            // 
            zobrazitHistoriiToolStripMenuItem.Name = "zobrazitHistoriiToolStripMenuItem";
            zobrazitHistoriiToolStripMenuItem.Size = new Size(156, 22);
            zobrazitHistoriiToolStripMenuItem.Text = "Zobrazit historii";
            zobrazitHistoriiToolStripMenuItem.Click += zobrazitHistoriiToolStripMenuItem_Click;
            // 
            // ExMain
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(228, 542);
            Controls.Add(menuStrip1);
            Controls.Add(splitContainer1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = menuStrip1;
            MaximizeBox = false;
            MaximumSize = new Size(244, 580);
            MinimizeBox = false;
            MinimumSize = new Size(244, 580);
            Name = "ExMain";
            Text = "LanIM";
            FormClosing += ExMain_FormClosing;
            contextMenuStrip1.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            contextMenuStrip2.ResumeLayout(false);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Data
        /// <summary>
        /// Each listener runs on its own BackgroundWorker thread, so communicator events may arrive
        /// off the UI thread; this is why every communicator handler goes through Invoke.
        /// </summary>
        private BackgroundWorker _tcpListener;
        private BackgroundWorker _udpListener;
        /// <summary>
        /// Open conversation windows, at most one per contact GUID as kept by
        /// FindMessageWindowByUser before any creation.
        /// </summary>
        private List<ExMessageWindow> _messageWindows;
        /// <summary>
        /// Send windows stay here from the moment the user asks to send until they close, so a
        /// FileAccept or FileDeny reply can find its window by handle.
        /// </summary>
        private List<SendFileSynchroWindow> _sendFileWindows;
        private List<RecieveFileSynchroWindow> _recieveFileWindows; 
        #endregion

        /// <summary>
        /// Order matters here: settings must be loaded before the singletons are used, the handlers
        /// must be attached before the listeners start, and the Hello broadcast comes last, once
        /// the program can receive replies.
        /// </summary>
        public ExMain()
        {
            InitializeComponent();
            LoadSettings();
            // A cancelled first-start Settings dialog has disposed the window: nothing more to do.
            if (IsDisposed)
                return;

            // The lists are created only after the disposal check, so a cancelled first start
            // leaves them null; ExMain_FormClosing covers that case.
            _messageWindows = new List<ExMessageWindow>();
            _recieveFileWindows = new List<RecieveFileSynchroWindow>();
            _sendFileWindows = new List<SendFileSynchroWindow>();
            label1.Text = UserDatabase.GetInstance().CurrentUser.UserName;
            label2.Text = Communication.GetIPv4Address().ToString();

            Communication communicator = Communication.GetInstance();
            communicator.OnMessageArrive += communicator_OnMessageArrive;
            communicator.OnUserLoggedIn += communicator_OnUserLoggedIn;
            communicator.OnUserLoggedOut += communicator_OnUserLoggedOut;
            communicator.OnFileInfoRecieved += communicator_OnFileInfoRecieved;
            communicator.OnFileResponse += communicator_OnFileResponse;
            communicator.OnPortUsedError += communicator_OnPortUsedError;

            // A listener that fails at once reports through Invoke, which needs the window handle.
            CreateHandle();
            //zacatek naslouchani
            _tcpListener = new BackgroundWorker();
            _tcpListener.DoWork += _tcpListener_DoWork;
            _tcpListener.RunWorkerAsync();

            _udpListener = new BackgroundWorker();
            _udpListener.DoWork += _udpListener_DoWork;
            _udpListener.RunWorkerAsync();

            User current = UserDatabase.GetInstance().CurrentUser;

            //broadcast logged in
            communicator.BroadCastPacket(Packet.PreparePacket(current, null, PacketType.Hello, current));
        }

        /// <summary>
        /// Reads settings from Config.xml when that file exists, and from the registry otherwise.
        /// Any exception, including the forced one for a malformed file, falls into the first-start
        /// path: it creates the working directories and shows an empty Settings dialog. On cancel
        /// the form closes and disposes itself, which the constructor checks. On success the values
        /// set the Communication and UserDatabase singletons and the static paths of the other
        /// windows.
        /// </summary>
        private void LoadSettings()
        {
            NameValueCollection config = null;
            Settings set = null;
            //pokud existuje konfiguracni soubor, nacitam nastaveni
            try
            {
                if (File.Exists("Config.xml"))
                {
                    // Only the count of these 17 names is compared with the loaded collection; the
                    // names themselves are not checked one by one.
                    string[] elementsList = {    "SaveToRegistry",
                                             "SaveToXML",
                                             "NetworkInterfaceID",
                                             "FilePath",
                                             "CssMessageLogPath",
                                             "EnableCssMessageLog",
                                             "CssHistoryPath",
                                             "EnableCssHistory",
                                             "HistoryPath",
                                             "EnableHistory",
                                             "ConfirmTimer",
                                             "CountdownTimer",
                                             "FilePort",
                                             "TcpPort",
                                             "UdpPort",
                                             "UserName",
                                             "Guid"
                                         };

                    config = Configuration.LoadFromXML();
                    if (config.Count != elementsList.Length)
                    {
                        File.Delete("Config.xml");
                        // Thrown on purpose after deleting the bad file, so the catch below
                        // rebuilds the settings from the dialog.
                        throw new Exception("Invalid file, create new one");
                    }
                }
                else
                    config = Configuration.LoadFromRegistry();
            }
            //neexistuje konfiguracni soubor, pokud nacitani ze souboru provede vynimku, da se predpokladat, ze nejde o spravnej format, soubor neexistuje
            catch (Exception)
            {
                CreateDirectories();
                set = new Settings();

                if (set.ShowDialog() == DialogResult.OK)
                {
                    config = set.Configuration;
                    // A fresh GUID is made only here, on first setup; later edits in
                    // nastavToolStripMenuItem_Click keep the current user's GUID, so the identity
                    // peers match on stays the same.
                    config.Add("Guid", Guid.NewGuid().ToString());
                    SaveSettings(config);
                }
                //pokud je zobrazeno okno settings a to se zavre bez uzlozeni, ukonci se celkove aplikace
                else
                {
                    // Exit ends the message loop, and Dispose marks the form as disposed so the
                    // constructor stops straight after LoadSettings returns.
                    Close();
                    Application.Exit();
                    Dispose();
                    return;
                }
            }

            // int.Parse throws on a missing or non-numeric port or timer value; that happens
            // outside the try, so it is not caught here.
            Communication.CreateInstance(config["NetworkInterfaceID"],
                                         int.Parse(config["udpPort"]),
                                         int.Parse(config["tcpPort"]),
                                         int.Parse(config["CountdownTimer"]),
                                         int.Parse(config["ConfirmTimer"]));

            // The current user is built from the configured name, this machine's IPv4 address and
            // the stored GUID; new Guid throws if the stored text is not a GUID.
            UserDatabase.Create(new User(config["UserName"], Communication.GetIPv4Address(), new Guid(config["Guid"])));

            ExMessageWindow.CssPath = config["CssMessageLogPath"];
            History.HistoryPath = config["HistoryPath"];
            History.HistoryCssPath = config["CssHistoryPath"];
            History.Allowed = bool.Parse(config["EnableHistory"]);

            FileAcceptDialog.FilePath = config["FilePath"];
            RecieveFileSynchro.FilePath = config["FilePath"];
        }

        /// <summary>
        /// Either flag, both or neither may be set. Removing Config.xml before writing to the
        /// registry makes the next LoadSettings, which prefers the file whenever it exists, read
        /// the registry instead.
        /// </summary>
        private static void SaveSettings(NameValueCollection config)
        {
            if (bool.Parse(config["SaveToXML"]))
                Configuration.SaveToXML(config);

            if (bool.Parse(config["SaveToRegistry"]))
            {
                if (File.Exists("Config.xml"))
                    File.Delete("Config.xml");

                Configuration.SaveToRegistry(config);
            }
        }

        /// <summary>
        /// Creates the relative temp, history and files folders under the current working directory
        /// if they do not exist yet.
        /// </summary>
        private static void CreateDirectories()
        {
            if (!Directory.Exists("temp"))
                Directory.CreateDirectory("temp");
            if (!Directory.Exists("history"))
                Directory.CreateDirectory("history");
            if (!Directory.Exists("files"))
                Directory.CreateDirectory("files");
        }
        #region Events
        //prisel soubor - dotaz / odpoved
        void communicator_OnFileInfoRecieved(object sender, SendFileInfoEventArgs e)
        {
            // The dialog is modal on the UI thread. Every path replies to the sender and echoes
            // SenderHandle, so the sender can match the reply to its send window. A reply with
            // port 0 means deny, and a reply with a real port means accept.
            Invoke(new MethodInvoker(() =>
                {
                    Communication communicator = Communication.GetInstance();
                    FileAcceptDialog accept = new FileAcceptDialog(e.FileInfo);

                    if (accept.ShowDialog() == DialogResult.Yes)
                    {
                        int port = 0;
                        try
                        {
                            // GetPort throws when no transfer slot is free; the user is told to
                            // finish current transfers and the sender gets a deny.
                            port = RecieveFileSynchro.GetPort();
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Právě probíhá maximální počet přenosu souborů\nnejprve dokončete probíhající přenosy", "Varování", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            //reviever busy
                            SendFileInfo info = new SendFileInfo(UserDatabase.GetInstance().CurrentUser, e.FileInfo.From, e.FileInfo.FileName, e.FileInfo.FileLength, 0, e.FileInfo.SenderHandle);
                            communicator.SendPacket(Packet.PreparePacket(e.FileInfo.To, e.FileInfo.From, PacketType.FileDeny, info), e.FileInfo.From);
                            return;
                        }

                        // The receive window is opened before FileAccept is sent, so it is already
                        // up when the sender starts sending to the chosen port.
                        RecieveFileSynchroWindow window = new RecieveFileSynchroWindow(port, e.FileInfo);
                        window.Show();
                        _recieveFileWindows.Add(window);

                        SendFileInfo ai = new SendFileInfo(UserDatabase.GetInstance().CurrentUser, e.FileInfo.From, e.FileInfo.FileName, e.FileInfo.FileLength, port, e.FileInfo.SenderHandle);
                        communicator.SendPacket(Packet.PreparePacket(e.FileInfo.To, e.FileInfo.From, PacketType.FileAccept, ai), e.FileInfo.From);
                    }
                    else
                    {
                        SendFileInfo ai = new SendFileInfo(UserDatabase.GetInstance().CurrentUser, e.FileInfo.From, e.FileInfo.FileName, e.FileInfo.FileLength, 0, e.FileInfo.SenderHandle);
                        communicator.SendPacket(Packet.PreparePacket(e.FileInfo.To, e.FileInfo.From, PacketType.FileDeny, ai), e.FileInfo.From);
                    }
                }));
        }
        void communicator_OnFileResponse(object sender, FileResponseEventArgs e)
        {
            Invoke(new MethodInvoker(() =>
                {
                    // Looks up the send window by the handle echoed back in the reply; if that
                    // window has already closed, the reply is ignored.
                    SendFileSynchroWindow window = FindSendFileWindowByHandle(e.FileInfo.SenderHandle);

                    if (window != null)
                    {
                        if (e.Accept)
                        {
                            window.Show();
                            // The port comes from the receiver's FileAccept reply, chosen there by
                            // RecieveFileSynchro.GetPort.
                            window.StartSending(e.FileInfo.Port);
                        }
                        else
                        {
                            // On a deny the window leaves the list before disposal, so no later
                            // lookup by handle can return a disposed form.
                            _sendFileWindows.Remove(window);
                            window.Hide();
                            window.Dispose();

                            MessageBox.Show(string.Format("Uživatel {0} odmítl přenos souboru {1}", e.FileInfo.From.UserName, e.FileInfo.FileName), "Přenos souboru", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }));
        }
        //odhlasil se
        void communicator_OnUserLoggedOut(object sender, UserEventArgs e)
        {
            Invoke(new MethodInvoker(() =>
                {
                    //odstranit z list view
                    string username = e.User.UserName;

                    // Contacts are listed only by user name, so removal looks the item up by text
                    // rather than by GUID.
                    ListViewItem item = listView1.FindItemWithText(username);
                    if (item != null)
                        listView1.Items.Remove(item);

                    //pokud je otevrene okno zpravy
                    ExMessageWindow window  = FindMessageWindowByUser(e.User);
                    if (window != null)
                        window.ContactOnline = false;
                }));
        }

        //prihlasil se
        void communicator_OnUserLoggedIn(object sender, UserEventArgs e)
        {
            Invoke(new MethodInvoker(() =>
            {
                //updatujeme seznam
                ListViewItem item = new ListViewItem(e.User.UserName, 0);
                listView1.Items.Add(item);

                //pokud je otevrene okno zpravy
                ExMessageWindow window = FindMessageWindowByUser(e.User);
                if (window != null)
                    window.ContactOnline = true;
            }));
        }

        //zprava
        void communicator_OnMessageArrive(object sender, MessageExEventArgs e)
        {
            Invoke(new MethodInvoker(() =>
            {
                //pokud jsou zobrazeny mene nez 3 notifikace, zobrazi dalsi
                if (MessageNotify.Instances < 3)
                {
                    MessageNotify notification = new MessageNotify(e.Message);
                    notification.OnMessageNotifyClick += notify_OnMessageNotifyClick;
                    notification.OnMessageNotifyMessageSent += notify_OnMessageNotifyMessageSent;

                    //zobrazi 200 pixelu od praveho okraje, nad jiz zobrazenymi notifikacemi
                    var workingArea = Screen.PrimaryScreen.WorkingArea;
                    // Popups are placed 200 pixels from the right of the working area and stacked
                    // 130 pixels higher for each counted instance. With a working area of
                    // 1920x1040 and Instances read as 2 after construction, the popup sits at
                    // (1720, 780).
                    Point loc = new Point(workingArea.Width - 200, workingArea.Height - MessageNotify.Instances * 130);
                    notification.Location = loc;
                    notification.Show();
                }

                ExMessageWindow window = FindMessageWindowByUser(e.Message.From);

                // A message from a contact with no open window creates one, so the message is
                // always delivered to a window and shown.
                if (window == null)
                    window = CreateMessageWindow(e.Message.From);

                window.AcceptMessage(e.Message);
                window.Show();
            }));
        }

        //bind == port je obsazeny
        void communicator_OnPortUsedError(object sender, PortEventArgs e)
        {
            Invoke(new MethodInvoker(() =>
            {
                if (e.Protocol == PortEventArgs.EProtocol.TCP)
                    MessageBox.Show("Zvolený TCP port je již obsazený, zvolte prosím jiný port", "Chyba - port obsazen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show("Zvolený UDP port je již obsazený, zvolte prosím jiný port", "Chyba - port obsazen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }
        #endregion
        #region Listeners
        /// <summary>
        /// Hands the worker thread to the communicator's UDP listening; nothing is returned to the
        /// worker.
        /// </summary>
        void _udpListener_DoWork(object sender, DoWorkEventArgs e)
        {
            Communication communicator = Communication.GetInstance();
            communicator.ListenUDP();
        }

        void _tcpListener_DoWork(object sender, DoWorkEventArgs e)
        {
            Communication communicator = Communication.GetInstance();
            communicator.ListenTCP();
        }
        #endregion
        #region Broadcast messages between windows
        /// <summary>
        /// A reply typed into a notification popup is sent through the contact's conversation
        /// window. A window created for this is not shown here, but it keeps the conversation for
        /// later.
        /// </summary>
        void notify_OnMessageNotifyMessageSent(object sender, MessageExEventArgs e)
        {
            ExMessageWindow window = FindMessageWindowByUser(e.Message.To);

            if (window == null)
                window = CreateMessageWindow(e.Message.To);

            window.SendMessage(e.Message);
        }

        /// <summary>
        /// Clicking a popup brings up the sender's conversation, creating it if needed; setting
        /// Normal restores it if it was minimised.
        /// </summary>
        void notify_OnMessageNotifyClick(object sender, UserEventArgs e)
        {
            ExMessageWindow window = FindMessageWindowByUser(e.User);

            if (window == null)
                window = CreateMessageWindow(e.User);

            window.Show();
            window.WindowState = FormWindowState.Normal;
            window.Select();
        }

        void window_OnMessageSent(object sender, MessageExEventArgs e)
        {
            
        }

        /// <summary>
        /// Called when a conversation window reports closing. The window is removed from the list
        /// and disposed, so the next message from that contact creates a new one.
        /// </summary>
        void window_OnMessageWindowClosed(object sender, UserEventArgs contact)
        {
            ExMessageWindow window = FindMessageWindowByUser(contact.User);
            _messageWindows.Remove(window);

            window.Hide();
            window.Dispose();
        }

        /// <summary>
        /// Send windows are matched by window handle, the same key used for FileAccept and FileDeny
        /// replies.
        /// </summary>
        void sendfile_OnWindowClosed(object sender, WindowCloseEventArgs e)
        {
            SendFileSynchroWindow window = FindSendFileWindowByHandle(e.Handle);

            _sendFileWindows.Remove(window);
            window.Hide();
            window.Dispose();
        }

        /// <summary>
        /// Shared by conversation windows and the file menu here. The window is added to the list
        /// so that the receiver's reply, carrying this window's handle, can find it.
        /// </summary>
        void window_OnSendFile(object sender, SendFileEventArgs e)
        {
            SendFileSynchroWindow sendFile = CreateSendFileWindow(e.FilePath, e.Reciever);
            sendFile.Show();
            _sendFileWindows.Add(sendFile);
        }
        #endregion
        private void ExMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            //aplikace je zavirana driv, nez je message window zavreno => vse je null
            //toto by se nemelo nikdy stat, ale s timto si aplikace umi poradit, pouze skoncime
            Communication comm;
            User current;
            try
            {
                //odhlasime se
                comm = Communication.GetInstance();
                current = UserDatabase.GetInstance().CurrentUser;
            }
            catch (NullReferenceException)
            {
                return;
            }
            

            //zavreme otevrena okna
            ExMessageWindow[] messWin = _messageWindows.ToArray();
            foreach (ExMessageWindow w in messWin)
                w.Close();

            ClearTemp();

            // Bye is sent after the local windows and temp folder are cleaned up, with the current
            // user as both sender and payload, like the Hello at start-up.
            comm.BroadCastPacket(Packet.PreparePacket(current, null, PacketType.Bye, current));
            // The tray icon goes with the window: under Mono one left shown to its finalizer fails
            // the program's exit.
            notifyIcon1.Visible = false;
        }

        /// <summary>
        /// Matches by GUID rather than by name; returns null when no window is open for that user.
        /// </summary>
        private ExMessageWindow FindMessageWindowByUser(User user)
        {
            ExMessageWindow window = _messageWindows.Find(
                (ExMessageWindow w) =>
                {
                    return w.Contact.UserGUID == user.UserGUID;
                });

            return window;
        }

        /// <summary>
        /// Subscribes this form to the window's events, marks the contact online and registers the
        /// window in _messageWindows. Showing it is left to the caller.
        /// </summary>
        private ExMessageWindow CreateMessageWindow(User contact)
        {
            ExMessageWindow window = new ExMessageWindow(contact);

            window.OnMessageWindowClosed += window_OnMessageWindowClosed;
            window.OnMessageSent += window_OnMessageSent;
            window.OnSendFile += window_OnSendFile;

            window.ContactOnline = true;

            _messageWindows.Add(window);
            return window;
        }

        private SendFileSynchroWindow CreateSendFileWindow(string filePath, User reciever)
        {
            SendFileSynchroWindow window = new SendFileSynchroWindow(new FileInfo(filePath), reciever);
            window.OnWindowClosed += sendfile_OnWindowClosed;
            return window;
        }

        /// <summary>
        /// Reading Handle on each window is what ties a reply to its window; returns null when none
        /// matches.
        /// </summary>
        private SendFileSynchroWindow FindSendFileWindowByHandle(IntPtr handle)
        {
            SendFileSynchroWindow window = _sendFileWindows.Find(
                (SendFileSynchroWindow s) =>
                {
                    return s.Handle == handle;
                });

            return window;
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            showHide();
        }

        /// <summary>
        /// Fills the Settings dialog with the currently stored values and falls back to an empty
        /// dialog on NullReferenceException. Saved changes are only written out: the running
        /// singletons were set up in LoadSettings at start and are not rebuilt, hence the restart
        /// notice.
        /// </summary>
        private void nastavToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NameValueCollection config = new NameValueCollection();
            Settings set;
            try
            {
               if (File.Exists("Config.xml"))
                    set = new Settings(Configuration.LoadFromXML());

                else
                    set = new Settings(Configuration.LoadFromRegistry());
            }
            //pokud nejde o Config.xml a registry
            catch (NullReferenceException)
            {
                set = new Settings();
            }

            if (set.ShowDialog() == DialogResult.OK)
            {
                MessageBox.Show("Pro aplikování změn restartujte aplikaci", "Restartujte aplikaci", MessageBoxButtons.OK, MessageBoxIcon.Information);
                config = set.Configuration;

                User current = UserDatabase.GetInstance().CurrentUser;
                // The current user's GUID is added back so saving does not change this user's
                // identity.
                config.Add("Guid", current.UserGUID.ToString());
                SaveSettings(config);
            }
        }

        private void broadcastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Communication communicator = Communication.GetInstance();
            User current = UserDatabase.GetInstance().CurrentUser;
            communicator.BroadCastPacket(Packet.PreparePacket(current, null, PacketType.Hello, current));
        }

        private void zobrazitSkrýtToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showHide();
        }

        private void konecToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void poslatZprávuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the current list selection, exactly as a double-click does.
            listView1_DoubleClick(this, e);
        }

        private void poslatSouborToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts only with exactly one contact selected who is still found in UserDatabase by
            // name. Each chosen file goes through the same path as a send request from a
            // conversation window, getting its own send window.
            if (listView1.SelectedItems.Count == 1)
            {
                User selected = UserDatabase.GetInstance().Find(listView1.SelectedItems[0].Text);
                if (selected != null)
                {
                    OpenFileDialog select = new OpenFileDialog();
                    if (select.ShowDialog() == DialogResult.OK)
                    {
                        foreach (string file in select.FileNames)
                            window_OnSendFile(this, new SendFileEventArgs(file, selected));                            
                    }
                }
            }
        }

        private void listView1_MouseClick(object sender, MouseEventArgs e)
        {
            // Right-click opens the contact menu only when exactly one item is selected, placed 20
            // pixels right of the cursor.
            if (e.Button == MouseButtons.Right && listView1.SelectedItems.Count == 1)
            {
                contextMenuStrip2.Tag = listView1.SelectedItems[0].Text;
                contextMenuStrip2.Show(listView1, new Point(e.X + 20, e.Y));
            }
        }

        /// <summary>
        /// Looks the contact up by the listed name. An existing conversation is focused; otherwise
        /// a new window is created and shown.
        /// </summary>
        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 1)
            {
                string username = listView1.SelectedItems[0].Text;
                UserDatabase db = UserDatabase.GetInstance();
                User selected = db.Find(username);

                if (selected != null)
                {
                    ExMessageWindow mess = FindMessageWindowByUser(selected);

                    if (mess != null)
                        mess.Focus();

                    else
                    {
                        mess = CreateMessageWindow(selected);
                        mess.Show();
                    }
                }
            }
        }

        private void zobrazitHistoriiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 1)
            {
                User selected = UserDatabase.GetInstance().Find(listView1.SelectedItems[0].Text);
                if (selected != null)
                {
                    // A new History and HistoryWindow are made on each request; nothing here
                    // tracks or reuses them.
                    History hist = new History(selected);
                    HistoryWindow w = new HistoryWindow(hist);
                    w.Show();
                }
            }
        }

        /// <summary>
        /// Toggles visibility from both the tray double-click and the tray menu; Activate brings a
        /// re-shown window to the front.
        /// </summary>
        private void showHide()
        {
            //vypnuli jsme okno
            if (Visible)
                Hide();
            else
            {
                Show();
                Activate();
            }            
        }

        /// <summary>
        /// Deletes the files directly inside temp but not its subfolders, then disposes or closes
        /// every tracked conversation, receive and send window.
        /// </summary>
        private void ClearTemp()
        {
            if (Directory.Exists("temp"))
            {
                DirectoryInfo dir = new DirectoryInfo("temp");
                foreach (FileInfo file in dir.GetFiles())
                    file.Delete();
            }

            foreach (ExMessageWindow w in _messageWindows)
                w.Dispose();

            foreach (RecieveFileSynchroWindow w in _recieveFileWindows)
                w.Close();

            // A closing send window removes itself from the list, so the loop runs over a copy.
            foreach (SendFileSynchroWindow w in _sendFileWindows.ToArray())
                w.Close();
        }
    }
}
