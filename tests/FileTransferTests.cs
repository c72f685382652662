/*
 * Tests of file transfer over loopback: RecieveFileSynchro listens on a port from GetPort in its
 * own thread, and a SendFileSynchro or a hand-written client connects once the port shows among
 * the system's active TCP listeners. They check a whole copy, cancellation on the sending or
 * receiving side, and a sender that breaks off mid-file. The last three tests go through ExMain: a
 * refused offer reaching the send window, a window closed before any answer, and ClearTemp closing
 * open send windows, each refusing its own looped-back offer so no dialog stays open.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Controller;
using Model;
using View;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class FileTransferTests
    {
        private readonly AppFixture _app;

        public FileTransferTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Seeding Random with the length gives the same bytes for the same length on each run; the
        /// file goes into the current directory and its full path is returned.
        /// </summary>
        private static string MakeFile(string name, int length)
        {
            byte[] data = new byte[length];
            new Random(length).NextBytes(data);
            string path = Path.GetFullPath(name);
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void SentFileArrivesWholeOnTheFreePort()
        {
            string source = MakeFile("source.bin", 300000);
            // File data that spells the stop word is data all the same.
            using (FileStream file = File.OpenWrite(source))
                file.Write(new byte[] { (byte)'S', (byte)'T', (byte)'O', (byte)'P' }, 0, 4);
            // OpenWrite does not truncate, so the file keeps its 300000 bytes with only the first
            // four replaced. The receiver is started before the sender on a port from GetPort.
            int port = RecieveFileSynchro.GetPort();
            RecieveFileSynchro reciever = new RecieveFileSynchro(port, new BackgroundWorker());
            int percentage = 0;
            bool complete = false;
            reciever.OnRecieve += (s, e) => percentage = e.Percentage;
            reciever.OnRecieveComplete += (s, e) => complete = true;
            // ListenTCP blocks while it serves, so it runs on its own thread; this one is not
            // marked IsBackground, unlike the listeners below.
            Thread listener = new Thread(reciever.ListenTCP);
            listener.Start();
            // Polling the active TCP listeners until the port shows keeps the sender from
            // connecting before the receiver listens.
            AppFixture.WaitFor(() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(ep => ep.Port == port));

            SendFileSynchro sender = new SendFileSynchro(port, new BackgroundWorker());
            sender.OnSend += (s, e) => { };
            sender.OnSendComplete += (s, e) => { };
            sender.SendFileTo(source, IPAddress.Parse("127.0.0.1"));

            AppFixture.WaitFor(() => complete);
            // The last progress value reported by the receiver must be 100.
            Assert.Equal(100, percentage);
            // The copy is stored under files by the bare file name, without the sender's
            // directory.
            Assert.Equal(Path.Combine("files", "source.bin"), reciever.FullFilePath);
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(reciever.FullFilePath));
        }

        [Fact]
        public void CancelledSenderStopsAndTheRecieverEndsTheTransfer()
        {
            string source = MakeFile("cancelled.bin", 300000);
            int port = RecieveFileSynchro.GetPort();
            RecieveFileSynchro reciever = new RecieveFileSynchro(port, new BackgroundWorker());
            bool aborted = false;
            reciever.OnRecieve += (s, e) => { };
            reciever.OnServerAbortedTransfer += (s, e) => aborted = true;
            Thread listener = new Thread(reciever.ListenTCP) { IsBackground = true };
            listener.Start();
            AppFixture.WaitFor(() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(ep => ep.Port == port));

            // CancelAsync throws InvalidOperationException unless WorkerSupportsCancellation is
            // true.
            BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            SendFileSynchro sender = new SendFileSynchro(port, worker);
            bool complete = false;
            // Cancelling at the first progress report stops the sender long before the 300000
            // bytes are through.
            sender.OnSend += (s, e) => worker.CancelAsync();
            sender.OnSendComplete += (s, e) => complete = true;
            sender.SendFileTo(source, IPAddress.Parse("127.0.0.1"));

            AppFixture.WaitFor(() => aborted);
            // A cancelled send must not raise OnSendComplete, and the receiver must have stopped
            // with a partial file.
            Assert.False(complete);
            Assert.False(reciever.Running);
            Assert.True(new FileInfo(reciever.FullFilePath).Length < 300000);
        }

        /// <summary>
        /// A sender that announces 300000 bytes, sends 1000 and then does as told with the stream;
        /// the receiver stops after the first data if told to.
        /// </summary>
        private static bool RecieveFromBrokenSender(bool stop, Action<NetworkStream> then)
        {
            int port = RecieveFileSynchro.GetPort();
            BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            RecieveFileSynchro reciever = new RecieveFileSynchro(port, worker);
            bool aborted = false;
            // With stop set, the receiver's own worker is cancelled at its first progress report.
            reciever.OnRecieve += (s, e) => { if (stop) worker.CancelAsync(); };
            reciever.OnServerAbortedTransfer += (s, e) => aborted = true;
            Thread listener = new Thread(reciever.ListenTCP) { IsBackground = true };
            listener.Start();
            AppFixture.WaitFor(() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(ep => ep.Port == port));

            using (TcpClient tcp = new TcpClient("127.0.0.1", port))
            {
                // The header in one piece, as SendFileSynchro writes it.
                byte[] name = System.Text.Encoding.UTF8.GetBytes("broken.bin");
                // Layout: a 4-byte Int32 name length, an 8-byte Int64 file size, then the UTF-8
                // name, all in BitConverter's machine byte order. For broken.bin the name is 10
                // bytes, so the header is 22: length at 0 to 3, 300000 at 4 to 11, name at 12 to
                // 21.
                byte[] header = new byte[12 + name.Length];
                BitConverter.GetBytes(name.Length).CopyTo(header, 0);
                BitConverter.GetBytes(300000L).CopyTo(header, 4);
                name.CopyTo(header, 12);
                tcp.GetStream().Write(header, 0, header.Length);
                Thread.Sleep(500);
                // Only 1000 of the announced 300000 bytes follow.
                tcp.GetStream().Write(new byte[1000], 0, 1000);
                // then runs while the connection is still open; leaving the using block closes it.
                then(tcp.GetStream());
            }
            // Waits for the receiver to stop, then reports whether OnServerAbortedTransfer was
            // raised.
            AppFixture.WaitFor(() => !reciever.Running);
            return aborted;
        }

        [Fact]
        public void RecieverEndsWhenTheSenderGoesAwayMidFile()
        {
            // The sender's connection closes before the whole file has come.
            Assert.True(RecieveFromBrokenSender(false, stream => { }));
            // The receiver stops; more data comes, then the connection closes, with no answer.
            Assert.False(RecieveFromBrokenSender(true, stream =>
            {
                // Read blocks until the receiver writes something or closes, taking at most four
                // bytes; the count it returns is ignored.
                stream.Read(new byte[4], 0, 4);
                stream.Write(new byte[3], 0, 3);
            }));
        }

        [Fact]
        public void RefusedFileOfferReachesTheSendWindowAndNamesWhoRefused()
        {
            string source = MakeFile("offer.bin", 1000);
            User contact = new User("Receiver", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());
            SendFileInfo offer = null;
            FileResponseEventArgs response = null;
            // ExMain's handlers run first, and return only once their dialogs are answered; they may
            // still be answering an earlier test's offer.
            EventHandler<SendFileInfoEventArgs> onInfo = (s, e) => { if (e.FileInfo.FileName == "offer.bin") offer = e.FileInfo; };
            // Only events for this file are kept.
            EventHandler<FileResponseEventArgs> onResponse = (s, e) => { if (e.FileInfo.FileName == "offer.bin") response = e; };
            Communication comm = Communication.GetInstance();
            comm.OnFileInfoRecieved += onInfo;
            comm.OnFileResponse += onResponse;
            try
            {
                _app.CallMain("window_OnSendFile", _app.Main, new SendFileEventArgs(source, contact));
                // Exactly one send window must be open now; its handle is kept to compare with the
                // offer.
                IntPtr handle = _app.OnUi(() => Application.OpenForms.OfType<SendFileSynchroWindow>().Single().Handle);
                Form dialog = _app.WaitForForm(f => f is FileAcceptDialog);
                _app.OnUi(() => ((Button)dialog.Controls.Find("noButton", true)[0]).PerformClick());
                Form box = _app.WaitForForm(f => f.Text == "Přenos souboru");
                // The message box text is read before the box is closed.
                string text = AppFixture.MessageBoxText(box);
                _app.OnUi(() => box.Close());
                AppFixture.WaitFor(() => offer != null && response != null);

                Assert.Equal("offer.bin", offer.FileName);
                // The send window's handle is expected to go out with the offer and come back
                // unchanged with the refusal.
                Assert.Equal(handle, offer.SenderHandle);
                Assert.False(response.Accept);
                Assert.Equal(handle, response.FileInfo.SenderHandle);
                // The refusal names this program's current user, who refused, and the file.
                Assert.Equal("Uživatel Tester odmítl přenos souboru offer.bin", text);
            }
            finally
            {
                comm.OnFileInfoRecieved -= onInfo;
                comm.OnFileResponse -= onResponse;
            }
        }

        [Fact]
        public void SendWindowClosesBeforeAnyAnswer()
        {
            string source = MakeFile("unanswered.bin", 1000);
            User contact = new User("Receiver", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());

            // Both in one go, before this program's own accept dialog, which is modal, comes up.
            _app.OnUi(() =>
            {
                _app.Call("window_OnSendFile", _app.Main, new SendFileEventArgs(source, contact));
                ((Button)Application.OpenForms.OfType<SendFileSynchroWindow>().Single().Controls.Find("button1", true)[0]).PerformClick();
            });

            // ExMain's private _sendFileWindows collection is read by reflection; it must be empty
            // once the window is closed.
            Assert.False(_app.OnUi(() => Application.OpenForms.Cast<Form>().Any(f => f is SendFileSynchroWindow)));
            Assert.Empty((System.Collections.ICollection)typeof(ExMain).GetField("_sendFileWindows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_app.Main));
            // The program goes on: the offer still arrives at it, and it is refused.
            Form dialog = _app.WaitForForm(f => f is FileAcceptDialog);
            // No is pressed so the modal dialog does not stay open for later tests.
            _app.OnUi(() => ((Button)dialog.Controls.Find("noButton", true)[0]).PerformClick());
        }

        [Fact]
        public void ClearTempClosesOpenSendWindows()
        {
            string source = MakeFile("cleared.bin", 1000);
            User contact = new User("Receiver", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());

            // Both on the UI thread in one go, before the offer the window sends comes back.
            _app.OnUi(() =>
            {
                _app.Call("window_OnSendFile", _app.Main, new SendFileEventArgs(source, contact));
                _app.Call("ClearTemp");
            });

            // ClearTemp must have closed the send window that was just opened.
            Assert.False(_app.OnUi(() => Application.OpenForms.Cast<Form>().Any(f => f is SendFileSynchroWindow)));
            // The offer still arrives at this program: refuse it.
            Form dialog = _app.WaitForForm(f => f is FileAcceptDialog);
            // Refusing here leaves no modal dialog open for later tests.
            _app.OnUi(() => ((Button)dialog.Controls.Find("noButton", true)[0]).PerformClick());
        }
    }
}
