using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Model;
using Controller;

namespace View
{
    /// <summary>
    /// Chat with one contact. The log is HTML kept in _log and shown in the WebBrowser; every
    /// message that passes through the window is also added to the contact's history.
    /// </summary>
    public partial class ExMessageWindow : Form
    {
        /// <summary>
        /// Stylesheet of the message log, relative to the working directory.
        /// </summary>
        public static string CssPath { get; set; }

        public event EventHandler<UserEventArgs> OnMessageWindowClosed;
        public event EventHandler<MessageExEventArgs> OnMessageSent;
        public event EventHandler<SendFileEventArgs> OnSendFile;

        public User Contact { get; private set; }

        private bool _contactOnline;
        public bool ContactOnline
        {
            get { return _contactOnline; }
            set
            {
                _contactOnline = value;
                statusLabel.Text = value ? string.Empty : "Kontakt je offline, zprávu nelze odeslat";
                sendButton.Enabled = value;
            }
        }

        private History _history;
        private string _log;
        private SmileysMenu _smileysMenu;

        public ExMessageWindow(User contact)
        {
            InitializeComponent();

            Contact = contact;
            this.Text = "Zpráva: " + contact.UserName;

            _history = new History(contact);
            _log = _history.LoadItems(10);
            ShowLog();
        }

        /// <summary>
        /// An incoming message goes into the log and the history.
        /// </summary>
        public void AcceptMessage(MessageEx message)
        {
            _history.Add(message);
            AddToLog(message);
        }

        /// <summary>
        /// Sends the message to the contact, then puts it into the log and the history.
        /// </summary>
        public void SendMessage(MessageEx message)
        {
            Communication.GetInstance().SendMessage(Contact, message);
            _history.Add(message);
            AddToLog(message);

            if (OnMessageSent != null)
                OnMessageSent(this, new MessageExEventArgs(message));
        }

        /// <summary>
        /// Appends the message in the div and span classes that History writes.
        /// </summary>
        private void AddToLog(MessageEx message)
        {
            string kind = message.From.UserGUID == UserDatabase.GetInstance().CurrentUser.UserGUID ? "Out" : "In";

            _log += string.Format("<div class=\"div{0}\">", kind);
            _log += string.Format("<span class=\"spanTime{0}\">{1} </span>", kind, message.Date.ToString("dd.MM.yyyy HH:mm:ss"));
            _log += string.Format("<span class=\"spanContact{0}\">{1}: </span>", kind, TextFormatter.HtmlEntities(message.From.UserName));
            _log += string.Format("<span class=\"spanMessage{0}\">{1}</span>", kind, TextFormatter.ScanAll(TextFormatter.HtmlEntities(message.Text)));
            _log += "</div>\n";
            ShowLog();
        }

        /// <summary>
        /// The page is based in temp, as History's pages are, so the stylesheet and the smileys
        /// are found by the same relative paths.
        /// </summary>
        private void ShowLog()
        {
            string temp = new Uri(Path.GetFullPath("temp") + Path.DirectorySeparatorChar).AbsoluteUri;
            messageLog.DocumentText = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">" +
                "<base href=\"" + temp + "\" /><link rel=\"stylesheet\" type=\"text/css\" href=\"../" + CssPath + "\" /></head><body>\n" +
                _log + "</body></html>";
        }

        private void Send()
        {
            if (!ContactOnline || messageTextBox.Text.Trim() == string.Empty)
                return;

            SendMessage(new MessageEx(UserDatabase.GetInstance().CurrentUser, Contact, messageTextBox.Text));
            messageTextBox.Clear();
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            Send();
        }

        private void messageTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends, Shift+Enter starts a new line.
            if (e.KeyCode == Keys.Enter && !e.Shift)
            {
                e.SuppressKeyPress = true;
                Send();
            }
        }

        private void smileyButton_Click(object sender, EventArgs e)
        {
            if (_smileysMenu == null || _smileysMenu.IsDisposed)
            {
                _smileysMenu = new SmileysMenu();
                _smileysMenu.OnSmileyClicked += smileysMenu_OnSmileyClicked;
            }

            Point location = smileyButton.PointToScreen(Point.Empty);
            _smileysMenu.Location = new Point(location.X, location.Y - _smileysMenu.Height);
            _smileysMenu.Show();
        }

        private void smileysMenu_OnSmileyClicked(object sender, SmileyEventArgs e)
        {
            messageTextBox.AppendText(e.Smiley + " ");
            messageTextBox.Focus();
        }

        private void sendFileButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog select = new OpenFileDialog();
            select.Multiselect = true;
            if (select.ShowDialog() == DialogResult.OK && OnSendFile != null)
            {
                foreach (string file in select.FileNames)
                    OnSendFile(this, new SendFileEventArgs(file, Contact));
            }
        }

        private void ExMessageWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_smileysMenu != null)
                _smileysMenu.Dispose();

            if (OnMessageWindowClosed != null)
                OnMessageWindowClosed(this, new UserEventArgs(Contact));
        }
    }
}
