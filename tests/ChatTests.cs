/*
 * xUnit tests that drive the running chat program through the shared AppFixture: they call ExMain
 * members by name, run form work on the UI thread with OnUi and poll with WaitFor for results that
 * arrive later. They check that a chat message goes out over loopback and lands in the contact's
 * XML history and HTML page, the smiley palette's layout, insertion and ini reading, reopening a
 * closed chat from a notice, and MessageNotify's instance count.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Forms;
using Controller;
using Model;
using View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Test classes in one xUnit collection share a single AppFixture and do not run in parallel
    /// with each other.
    /// </summary>
    [Collection("App")]
    public class ChatTests
    {
        private readonly AppFixture _app;

        public ChatTests(AppFixture app)
        {
            _app = app;
        }

        private static XElement[] HistoryOf(User contact)
        {
            // One file per contact, named by its GUID under history; every message element is
            // returned in document order.
            return XDocument.Load(Path.Combine("history", contact.UserGUID + ".xml")).Descendants("message").ToArray();
        }

        [Fact]
        public void ChatWindowSendsThroughTcpAndKeepsBothDirectionsInHistory()
        {
            User current = UserDatabase.GetInstance().CurrentUser;
            // A new GUID per test keeps its history file and events apart; the loopback address
            // sends the message to this same program.
            User contact = new User("Contact", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());
            MessageEx arrived = null;
            // Communication is a singleton shared across tests, so only messages addressed to this
            // contact are taken.
            EventHandler<MessageExEventArgs> onArrive = (s, e) => { if (e.Message.To.UserGUID == contact.UserGUID) arrived = e.Message; };
            Communication.GetInstance().OnMessageArrive += onArrive;
            try
            {
                ExMessageWindow window = (ExMessageWindow)_app.CallMain("CreateMessageWindow", contact);
                MessageEx sent = new MessageEx(current, contact, "Ahoj :)");
                _app.OnUi(() => window.SendMessage(sent));

                AppFixture.WaitFor(() => arrived != null);
                Assert.Equal("Ahoj :)", arrived.Text);
                Assert.Equal(current.UserGUID, arrived.From.UserGUID);
                // The received message is expected to keep the sender's date.
                Assert.Equal(sent.Date, arrived.Date);

                _app.OnUi(() => window.AcceptMessage(new MessageEx(contact, current, "Nazdar")));
                XElement[] history = HistoryOf(contact);
                // The sent message is logged as Outcoming and the one accepted afterwards as
                // Incoming, in that order.
                Assert.Equal(new[] { "Outcoming", "Incoming" }, history.Select(m => m.Attribute("Type").Value));
                Assert.Equal(new[] { "Ahoj :)", "Nazdar" }, history.Select(m => m.Value));

                string page = File.ReadAllText(new History(contact).Load());
                // The page shows the :) in the sent text as the smile image.
                Assert.Contains("Ahoj <img src=\"../smileys/smile.png\" />", page);
            }
            finally
            {
                // Removing the handler in finally keeps a failed assert from leaving it on the
                // singleton.
                Communication.GetInstance().OnMessageArrive -= onArrive;
            }
        }

        [Fact]
        public void SmileysPaletteShowsItsButtonsAndPutsTheSmileyIntoTheText()
        {
            User contact = new User("Smiley", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());
            ExMessageWindow window = (ExMessageWindow)_app.CallMain("CreateMessageWindow", contact);
            _app.OnUi(() =>
            {
                window.Show();
                ((Button)window.Controls.Find("smileyButton", true)[0]).PerformClick();
                // Visible picks the palette just opened from any hidden ones still in OpenForms.
                SmileysMenu menu = Application.OpenForms.OfType<SmileysMenu>().Single(m => m.Visible);
                Assert.NotEmpty(menu.Controls);
                Assert.All(menu.Controls.Cast<Control>(), b => Assert.True(menu.ClientRectangle.Contains(b.Bounds)));

                ((Button)menu.Controls[0]).PerformClick();
                // A click on the first button puts :) and a space into the empty text box.
                Assert.Equal(":) ", window.Controls.Find("messageTextBox", true)[0].Text);
                window.Close();
            });
        }

        [Fact]
        public void NoticeClickShowsTheChatAgainAfterItWasClosed()
        {
            User contact = new User("Noticed", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());
            _app.OnUi(() =>
            {
                ExMessageWindow closed = (ExMessageWindow)_app.Call("CreateMessageWindow", contact);
                closed.Show();
                closed.Close();
                // After the Close, the notice click is expected to leave exactly one visible chat
                // window for the contact.
                _app.Call("notify_OnMessageNotifyClick", null, new UserEventArgs(contact));
                ExMessageWindow window = Application.OpenForms.OfType<ExMessageWindow>().Single(w => w.Contact == contact);
                Assert.True(window.Visible);
                window.Close();
            });
        }

        [Fact]
        public void SmileysPaletteReadsAReadOnlyIniSkipsAMissingImageAndWarnsOfAMissingFolder()
        {
            string ini = Path.Combine("smileys", "smileys.ini");
            string text = File.ReadAllText(ini);
            try
            {
                File.AppendAllText(ini, "\"gone.png\", \":O\"\n");
                // ReadOnly checks that the palette reads the ini without write access; the added
                // entry names an image that does not exist.
                File.SetAttributes(ini, FileAttributes.ReadOnly);
                Assert.Equal(5, _app.OnUi(() => new SmileysMenu().Controls.Count));

                Directory.Move("smileys", "smileys.off");
                SmileysMenu menu = null;
                // BeginInvoke returns at once, so this thread can find and close the warning box
                // that the constructor is expected to show before it finishes.
                _app.Main.BeginInvoke(new Action(() => menu = new SmileysMenu()));
                Form box = _app.WaitForForm(f => f.Text == "Pozor!");
                _app.OnUi(() => box.Close());
                AppFixture.WaitFor(() => menu != null);
                Assert.Empty(menu.Controls);
            }
            finally
            {
                if (Directory.Exists("smileys.off"))
                    Directory.Move("smileys.off", "smileys");
                // The ReadOnly attribute must be cleared before WriteAllText can restore the
                // original text.
                File.SetAttributes(ini, FileAttributes.Normal);
                File.WriteAllText(ini, text);
            }
        }

        [Fact]
        public void MessageNotifyCountsItselfWhileOpen()
        {
            User current = UserDatabase.GetInstance().CurrentUser;
            _app.OnUi(() =>
            {
                // Compared with the count before, not with zero, since other notices may be open.
                int before = MessageNotify.Instances;
                MessageNotify notify = new MessageNotify(new MessageEx(current, current, "Ahoj"));
                notify.Show();
                Assert.Equal(before + 1, MessageNotify.Instances);
                notify.Close();
                Assert.Equal(before, MessageNotify.Instances);
            });
        }
    }
}
