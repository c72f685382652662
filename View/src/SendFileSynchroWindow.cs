/*
 * Shows the progress of sending one file to one user and lets the user stop the transfer. The
 * constructor fills the labels, prepares a one-second timer and a cancellable background worker,
 * and sends the receiver a file-info packet. The transfer itself begins only when StartSending is
 * called with a port: the worker then runs SendFileSynchro.SendFileTo. The sender's OnSend events
 * update the progress bar and `_sended` on the UI thread. The timer turns recent `_sended` samples
 * into speed and time left. Closing while the transfer runs asks for confirmation and cancels the
 * worker, and the worker's end then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Model;
using Controller;
using System.ComponentModel;
using Windows7.DesktopIntegration;

namespace View
{
    public partial class SendFileSynchroWindow : Form
    {
        private FileInfo _fileInfo;
        public event EventHandler OnFileTransferCompleted;
        public event EventHandler<WindowCloseEventArgs> OnWindowClosed;

        public User Reciever { get; private set; }

        /// <summary>
        /// Bytes sent as last reported by OnSend. It is written only inside Invoke and read by the
        /// WinForms timer, so both run on the UI thread.
        /// </summary>
        private long _sended;
        /// <summary>
        /// Values of `_sended` taken once per timer tick, oldest first, kept to at most six.
        /// </summary>
        private Queue<long> _previousSended;

        /// <summary>
        /// Stays null until StartSending creates it; FormClosing and button1_Click check for null,
        /// and Dispose in the designer part disposes it.
        /// </summary>
        private SendFileSynchro _fileSender;
        private Timer _speedTimer;

        private BackgroundWorker _senderThread = new BackgroundWorker();

        public SendFileSynchroWindow(FileInfo fileInfo, User reciever)
        {
            _senderThread.DoWork += new DoWorkEventHandler(_senderThread_DoWork);
            _senderThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_senderThread_RunWorkerCompleted);

            _senderThread.WorkerSupportsCancellation = true;

            _fileInfo = fileInfo;
            Reciever = reciever;

            InitializeComponent();

            // Reading `this.Handle` here and in SendFileInfo creates the window handle, which the
            // Invoke calls in the event handlers need.
            this.Text = "Přenos souboru: " + fileInfo.Name + " uživateli: " + reciever.UserName;

            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;

            //Windows7 Taskbar
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
            {
                // Version 6.1 is Windows 7, the only version that gets taskbar progress here and
                // in `_fileSender_OnSend`.
                Windows7Taskbar.SetProgressState(this.Handle,
                    Windows7Taskbar.ThumbnailProgressState.Normal);
            }

            fileNameLabel.Text = fileInfo.Name;
            fileSizeLabel.Text = TextFormatter.FileSizeToString(fileInfo.Length);
            contactNameLabel.Text = reciever.UserName;

            _speedTimer = new Timer();
            _speedTimer.Interval = 1000;

            _speedTimer.Tick += new EventHandler(_speedTimer_Tick);
            _previousSended = new Queue<long>(5);

            // This only announces the file; no data moves until StartSending runs.
            SendFileInfo();
        }

        private void _senderThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Invoke((MethodInvoker)delegate
            {
                // A close that the user confirmed while the transfer ran takes effect now.
                if (e.Cancelled)
                {
                    Close();
                    return;
                }

                // Result throws when the worker was cancelled or failed, so the Cancelled check
                // above and the short-circuit on Error must come first.
                if (e.Error != null || !(bool)e.Result)
                {
                    MessageBox.Show("Při přenosu nastala chyba");
                }
            });
        }

        private void _senderThread_DoWork(object sender, DoWorkEventArgs e)
        {
           // Runs on the worker thread and returns only when the transfer has ended.
           _fileSender.SendFileTo(_fileInfo.FullName, Reciever.IP);
           // A transfer counts as successful when the sender no longer reports Running after
           // SendFileTo returns.
           e.Result = !_fileSender.Running;
           e.Cancel = _senderThread.CancellationPending;
        }

        private void _speedTimer_Tick(object sender, EventArgs e)
        {
            int speed = 0;
            // At least two samples are needed for a rate, so the first two ticks show speed 0.
            if (_previousSended.Count > 1)
            {
                // The samples are a second apart. For example, six samples from 0 to 500000 give
                // 100000 per second, and with 1000000 bytes left the time left is 10 seconds.
                speed = (int)((_previousSended.Last() - _previousSended.First()) / (_previousSended.Count - 1));
                // With no progress, the time left keeps its last text instead of dividing by zero.
                if (speed > 0)
                {
                    timeLeftLabel.Text = TextFormatter.IntToTimeString((int)((_fileInfo.Length - _sended) / speed));
                }
            }

            speedLabel.Text = TextFormatter.FileSpeedToString(speed);
            transferedLabel.Text = TextFormatter.FileSizeToString(_sended);
            transferedLeft.Text = TextFormatter.FileSizeToString(_fileInfo.Length - _sended);

            // Dropping one before adding keeps six samples, spanning five seconds.
            if (_previousSended.Count > 5)
            {
                _previousSended.Dequeue();
            }

            _previousSended.Enqueue(_sended);
        }

        private void SendFileInfo()
        {
            User sender = UserDatabase.GetInstance().CurrentUser;
            SendFileInfo sendFile =
                new SendFileInfo(sender, Reciever, _fileInfo.Name, _fileInfo.Length, 0, this.Handle);

            Communication comm = Communication.GetInstance();
            // The packet carries this window's handle inside the SendFileInfo.
            comm.SendPacket(Packet.PreparePacket(sender, Reciever, PacketType.FileInfo, sendFile), Reciever);
        }

        public void StartSending(int port)
        {
            // The worker is handed to the sender, which watches it for cancellation.
            _fileSender = new SendFileSynchro(port, _senderThread);
            // The handlers below may be raised off the UI thread, which is why most of them
            // marshal through Invoke.
            _fileSender.OnSend += new EventHandler<FileEventArgs>(_fileSender_OnSend);
            _fileSender.OnSendComplete += new EventHandler(_fileSender_OnSendComplete);
            _fileSender.OnSendError += new EventHandler(_fileSender_OnSendError);
            _fileSender.OnClientAbortedTransfer += new EventHandler(_fileSender_OnClientAbortedTransfer);

            _senderThread.RunWorkerAsync();
            _speedTimer.Start();
        }

        private void _fileSender_OnClientAbortedTransfer(object sender, EventArgs e)
        {
            Invoke((MethodInvoker)delegate
            {
                MessageBox.Show("Klient přerušil spojení", "Přenos ukončen",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        private void _fileSender_OnSendError(object sender, EventArgs e)
        {
            MessageBox.Show("Při přenosu došlo k chybě!\nPřenos byl ukončen", "Přenos ukončen",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void _fileSender_OnSendComplete(object sender, EventArgs e)
        {
            Invoke((MethodInvoker)delegate
            {
                _speedTimer.Stop();
                transferedLabel.Text = TextFormatter.FileSizeToString(_sended);
                transferedLeft.Text = TextFormatter.FileSizeToString(_fileInfo.Length - _sended);
                MessageBox.Show("Přenos souboru byl úspěšně dokončen", "Konec přenosu",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            });

        }

        private void _fileSender_OnSend(object sender, FileEventArgs e)
        {
            Invoke((MethodInvoker)delegate
            {
                // Percentage has to stay within the 0–100 range set in the constructor, or
                // ProgressBar throws.
                progressBar1.Value = e.Percentage;

                //Windows7
                if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
                {
                    Windows7Taskbar.SetProgressValue(this.Handle,
                    (ulong)e.Percentage,
                    (ulong)progressBar1.Maximum);
                }

                percentageLabel.Text = e.Percentage.ToString() + "%";
                _sended = e.Transfered;
            });
        }

        private void SendFile_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Before StartSending, or once the sender stops running, the window closes without
            // asking.
            if (_fileSender != null && _fileSender.Running)
            {
                if (MessageBox.Show("Přenos souboru stále probíhá! Skutečně ho chcete ukončit?",
                    "Pozor!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    _senderThread.CancelAsync();
                    // Cancelling the worker only asks it to stop: the window stays open until it
                    // has, and its end closes the window.
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // Answering No keeps the window open and the transfer going.
                    e.Cancel = true;
                    return;
                }
            }

            // Reached only when no transfer is running. The owner gets this window's handle.
            OnWindowClosed(this, new WindowCloseEventArgs(this.Handle));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // While a transfer runs the button does nothing, unlike the title-bar close, which
            // asks first.
            if (_fileSender == null || !_fileSender.Running)
            {
                this.Close();
            }
        }
    }
}
