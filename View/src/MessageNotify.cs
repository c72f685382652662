using System;
using System.Windows.Forms;
using Model;

namespace View
{
    /// <summary>
    /// Small notice of an incoming message, placed by ExMain above the tray. A click opens the
    /// chat, and a reply typed into it is handed to ExMain to send.
    /// </summary>
    public partial class MessageNotify : Form
    {
        /// <summary>
        /// Count of the notices open now.
        /// </summary>
        public static int Instances { get; private set; }

        public event EventHandler<UserEventArgs> OnMessageNotifyClick;
        public event EventHandler<MessageExEventArgs> OnMessageNotifyMessageSent;

        private MessageEx _message;

        public MessageNotify(MessageEx message)
        {
            InitializeComponent();
            Instances++;

            _message = message;
            contactLabel.Text = message.From.UserName;
            messageLabel.Text = message.Text;
        }

        private void notify_Click(object sender, EventArgs e)
        {
            if (OnMessageNotifyClick != null)
                OnMessageNotifyClick(this, new UserEventArgs(_message.From));
            Close();
        }

        private void replyTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || replyTextBox.Text.Trim() == string.Empty)
                return;

            e.SuppressKeyPress = true;
            MessageEx reply = new MessageEx(UserDatabase.GetInstance().CurrentUser, _message.From, replyTextBox.Text);
            if (OnMessageNotifyMessageSent != null)
                OnMessageNotifyMessageSent(this, new MessageExEventArgs(reply));
            Close();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MessageNotify_FormClosed(object sender, FormClosedEventArgs e)
        {
            Instances--;
        }
    }
}
