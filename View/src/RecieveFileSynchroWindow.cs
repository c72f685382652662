/*
 * Shows the progress of receiving one file. The constructor connects a RecieveFileSynchro to a
 * BackgroundWorker, then starts the worker and a one-second timer. The receiver's progress,
 * completion and abort events are passed to the UI thread with Invoke. The progress handler stores
 * the received byte count in _recieved, and the timer samples that count into a queue to work out
 * speed and time left. A close while the transfer runs only asks the worker to cancel; the
 * worker's completion then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Model;
using Controller;
using System.ComponentModel;
using Windows7.DesktopIntegration;

namespace View
{
    /// <summary>
    /// Receiving twin of SendFileSynchroWindow. It starts listening on the port as soon as it is
    /// created, so it already waits when the sender connects.
    /// </summary>
    public partial class RecieveFileSynchroWindow : Form
    {
        private SendFileInfo _fileInfo;

        /// <summary>
        /// Byte count from the latest progress event, sampled once a second into
        /// _previousRecieved for the speed.
        /// </summary>
        private long _recieved;
        /// <summary>
        /// Holds recent samples of _recieved, one per timer tick, oldest first. It never holds more
        /// than six, because the tick trims it before adding.
        /// </summary>
        private Queue<long> _previousRecieved;

        private RecieveFileSynchro _fileReciever;
        private Timer _speedTimer;

        /// <summary>
        /// The same worker is handed to the receiver. A confirmed close sets its cancellation flag
        /// through CancelAsync.
        /// </summary>
        private BackgroundWorker _recieverThread = new BackgroundWorker();

        public RecieveFileSynchroWindow(int port, SendFileInfo fileInfo)
        {
            // Handlers are attached here, before RunWorkerAsync at the end of the constructor, so
            // no completion can be missed.
            _recieverThread.DoWork += new DoWorkEventHandler(_recieverThread_DoWork);
            _recieverThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_recieverThread_RunWorkerCompleted);
            _recieverThread.WorkerSupportsCancellation = true;

            _fileInfo = fileInfo;

            InitializeComponent();

            this.Text = "Přenos souboru: " + fileInfo.FileName + " od uživatele: " + fileInfo.From.UserName;

            // A 0–100 range lets e.Percentage be assigned to Value directly, and it also serves as
            // the taskbar maximum.
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;

            //Windows7 Taskbar
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
            {
                // Version 6.1 is Windows 7; the taskbar progress calls are made only there.
                Windows7Taskbar.SetProgressState(this.Handle,
                    Windows7Taskbar.ThumbnailProgressState.Normal);
            }

            fileNameLabel.Text = fileInfo.FileName;
            fileSizeLabel.Text = TextFormatter.FileSizeToString(fileInfo.FileLength);
            contactNameLabel.Text = fileInfo.From.UserName;

            _speedTimer = new Timer();
            _speedTimer.Interval = 1000;
            _speedTimer.Tick += new EventHandler(_speedTimer_Tick);
            _previousRecieved = new Queue<long>(5);

            // The receiver's events are subscribed before the worker starts listening.
            _fileReciever = new RecieveFileSynchro(port, _recieverThread);
            _fileReciever.OnRecieve += new EventHandler<FileEventArgs>(_fileReciever_OnRecieve);
            _fileReciever.OnRecieveComplete += new EventHandler(_fileReciever_OnRecieveComplete);
            _fileReciever.OnServerAbortedTransfer += new EventHandler(_fileReciever_OnServerAbortedTransfer);

            _recieverThread.RunWorkerAsync();
            _speedTimer.Start();
        }

        private void _recieverThread_DoWork(object sender, DoWorkEventArgs e)
        {
            _fileReciever.ListenTCP();
            // Reports a pending cancellation as Cancelled, which is the only case where
            // RunWorkerCompleted closes the window.
            e.Cancel = _recieverThread.CancellationPending;
        }

        /// <summary>
        /// A close that the user confirmed while the transfer ran takes effect once it has stopped.
        /// </summary>
        private void _recieverThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This Close runs FormClosing again.
            if (e.Cancelled)
                Close();
        }

        private void _speedTimer_Tick(object sender, EventArgs e)
        {
            int speed = 0;
            if (_previousRecieved.Count > 1)
            {
                // Speed is the average growth per tick across the queue. Samples 1000, 3000 and
                // 5000 give (5000 − 1000) / 2 = 2000 bytes per second. Count must be above 1 to
                // avoid dividing by zero.
                speed = (int)((_previousRecieved.Last() - _previousRecieved.First()) / (_previousRecieved.Count - 1));
                if (speed > 0)
                {
                    // Remaining seconds are the bytes left divided by speed; 10000 bytes left at
                    // 2000 per second shows 5. When speed is 0, the label keeps its previous text.
                    timeLeftLabel.Text = TextFormatter.IntToTimeString((int)((_fileInfo.FileLength - _recieved) / speed));
                }
            }

            speedLabel.Text = TextFormatter.FileSpeedToString(speed);
            transferedLabel.Text = TextFormatter.FileSizeToString(_recieved);
            transferedLeft.Text = TextFormatter.FileSizeToString(_fileInfo.FileLength - _recieved);

            // Trims the queue when it holds more than five samples, so after the next Enqueue it
            // holds at most six.
            if (_previousRecieved.Count > 5)
            {
                _previousRecieved.Dequeue();
            }

            _previousRecieved.Enqueue(_recieved);
        }

        private void _fileReciever_OnRecieve(object sender, FileEventArgs e)
        {
            // _recieved is written inside Invoke, on the UI thread, where the timer also reads it.
            Invoke((MethodInvoker)delegate
            {
                progressBar1.Value = e.Percentage;

                //Windows7
                if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
                {
                    Windows7Taskbar.SetProgressValue(this.Handle,
                    (ulong)e.Percentage,
                    (ulong)progressBar1.Maximum);
                }

                percentageLabel.Text = e.Percentage.ToString() + "%";
                _recieved = e.Transfered;
            });
        }

        private void _fileReciever_OnRecieveComplete(object sender, EventArgs e)
        {
            Invoke((MethodInvoker)delegate
            {
                // Stopping the timer first keeps later ticks from overwriting the final figures.
                _speedTimer.Stop();
                transferedLabel.Text = TextFormatter.FileSizeToString(_recieved);
                transferedLeft.Text = TextFormatter.FileSizeToString(_fileInfo.FileLength - _recieved);
                MessageBox.Show("Soubor byl úspěšně přijat a uložen do\n" + _fileReciever.FullFilePath, "Konec přenosu",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            });
        }

        private void _fileReciever_OnServerAbortedTransfer(object sender, EventArgs e)
        {
            Invoke((MethodInvoker)delegate
            {
                // After an abort the timer stops, but the window stays open until the user closes
                // it.
                _speedTimer.Stop();
                MessageBox.Show("Odesílatel přerušil spojení", "Přenos ukončen",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        private void RecieveFile_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_fileReciever.Running)
            {
                // As in the send window, the close only asks the worker to stop; the window stays
                // open until the transfer has ended, and the worker's end closes it.
                if (MessageBox.Show("Přenos souboru stále probíhá! Skutečně ho chcete ukončit?",
                    "Pozor!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    _recieverThread.CancelAsync();
                }
                // The close is refused whether the user answers Yes or No; Yes only requests
                // cancellation from the worker.
                e.Cancel = true;
                return;
            }

            // The timer is stopped only when the close actually goes ahead.
            _speedTimer.Stop();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
