/*
 * Tests of History and HistoryWindow over hand-written history files: ContactWithHistory writes
 * the XML for a new contact, and the tests then read the page written under temp or the strings
 * returned by Load and LoadItems. They cover the date tree with its search and type filters,
 * smiley rendering in a trailing incoming message, and the limit of LoadItems.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Model;
using View;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class HistoryTests
    {
        private readonly AppFixture _app;

        public HistoryTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Writes a history file as History.Add does, with given dates: (date, type, text).
        /// </summary>
        private static User ContactWithHistory(params string[][] messages)
        {
            User contact = new User("Contact", IPAddress.Parse("127.0.0.1"), Guid.NewGuid());
            // Root LanimHistory holds a User block and a Log of message elements; format argument
            // 0 is the date, 1 the type and 2 the text, which goes in without XML escaping, so it
            // must hold no < or &.
            StringBuilder xml = new StringBuilder("<LanimHistory><User><Name>Contact</Name><IP>127.0.0.1</IP><GUID>" + contact.UserGUID + "</GUID></User><Log>");
            foreach (string[] m in messages)
                xml.AppendFormat("<message Type=\"{1}\" Date=\"{0}\" Time=\"10:00:00\">{2}</message>", m[0], m[1], m[2]);
            // The same path that ChatTests reads history from: the contact's GUID with .xml under
            // history.
            File.WriteAllText(Path.Combine("history", contact.UserGUID + ".xml"), xml.Append("</Log></LanimHistory>").ToString());
            return contact;
        }

        private static string Page(User contact)
        {
            return File.ReadAllText(Path.Combine("temp", contact.UserGUID + ".tmp.html"));
        }

        [Fact]
        public void HistoryWindowTreeAndFiltersUnderAnEnglishCulture()
        {
            // Two messages on one day and one on another day of the same month, dates written day
            // first.
            User contact = ContactWithHistory(
                new[] { "01.12.2026", "Incoming", "first day in" },
                new[] { "01.12.2026", "Outcoming", "first day out" },
                new[] { "14.12.2026", "Incoming", "second day in" });

            _app.OnUi(() =>
            {
                HistoryWindow window = new HistoryWindow(new History(contact));
                window.Show();
                TreeView tree = (TreeView)window.Controls.Find("dateTreeView", true)[0];
                TreeNode month = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "2026").Nodes.Cast<TreeNode>().Single();
                // The month node is expected under its Czech name.
                Assert.Equal("prosinec", month.Text);
                // Day nodes carry the day without a leading zero, in date order.
                Assert.Equal(new[] { "1", "14" }, month.Nodes.Cast<TreeNode>().Select(n => n.Text));

                // Selecting a day node rewrites the page with that day's messages only.
                tree.SelectedNode = month.Nodes[1];
                Assert.Contains("second day in", Page(contact));
                Assert.DoesNotContain("first day", Page(contact));

                window.Controls.Find("searchTextBox", true)[0].Text = "out";
                ((Button)window.Controls.Find("searchButton", true)[0]).PerformClick();
                Assert.Contains("first day out", Page(contact));
                // " in<" would follow only an incoming message's text here, so none is shown.
                Assert.DoesNotContain(" in<", Page(contact));

                ((ComboBox)window.Controls.Find("typeComboBox", true)[0]).SelectedIndex = 1;
                // Index 1 of the type list is expected to show incoming messages only, and the
                // search for out no longer applies: both incoming messages appear though neither
                // contains it.
                Assert.Contains("first day in", Page(contact));
                Assert.Contains("second day in", Page(contact));
                Assert.DoesNotContain("first day out", Page(contact));
                window.Close();
            });
        }

        [Fact]
        public void PageAndLastItemsShowTheSmileyOfATrailingIncomingMessage()
        {
            User contact = ContactWithHistory(
                new[] { "01.12.2026", "Outcoming", "Ahoj" },
                new[] { "01.12.2026", "Incoming", "Nazdar :)" });
            History history = new History(contact);

            Assert.Contains("Nazdar <img src=\"../smileys/smile.png\" />", File.ReadAllText(history.Load()));
            // Load returns the path of the page, LoadItems the markup itself.
            Assert.Contains("Nazdar <img src=\"../smileys/smile.png\" />", history.LoadItems(10));
        }

        [Fact]
        public void LoadItemsGivesTheLastMessages()
        {
            // Two-digit numbers keep message 1 from matching inside messages 10 to 12.
            string[][] messages = Enumerable.Range(1, 12).Select(i => new[] { "30.11.2026", "Incoming", "message " + i.ToString("00") }).ToArray();
            // The last message falls on a later day, so the last ten span two days.
            messages[11][0] = "01.12.2026";
            string items = new History(ContactWithHistory(messages)).LoadItems(10);

            // With twelve messages and a limit of ten, messages 03 to 12 are expected, in order.
            Assert.DoesNotContain("message 02", items);
            Assert.Contains("message 03", items);
            Assert.True(items.IndexOf("message 11") < items.IndexOf("message 12"));
        }
    }
}
