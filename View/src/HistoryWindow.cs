using System;
using System.IO;
using System.Windows.Forms;
using Model;

namespace View
{
    /// <summary>
    /// Shows a contact's history page and filters it by date, text or direction. Every filter
    /// rewrites the same page file that History.Load writes, which is then shown again.
    /// </summary>
    public partial class HistoryWindow : Form
    {
        private History _history;
        private string _page;

        public HistoryWindow(History history)
        {
            InitializeComponent();

            _history = history;
            _page = Path.GetFullPath(_history.Load());
            ShowPage();
            LoadDates();

            typeComboBox.SelectedIndex = 0;
            typeComboBox.SelectedIndexChanged += new EventHandler(typeComboBox_SelectedIndexChanged);
        }

        private void ShowPage()
        {
            historyBrowser.Navigate(_page);
        }

        /// <summary>
        /// Years, then months by name, then days.
        /// </summary>
        private void LoadDates()
        {
            foreach (DateTime date in _history.GetDates())
            {
                TreeNode year = FindOrAdd(dateTreeView.Nodes, date.Year.ToString());
                TreeNode month = FindOrAdd(year.Nodes, TextFormatter.intToMonth(date.Month));
                FindOrAdd(month.Nodes, date.Day.ToString());
            }
        }

        private static TreeNode FindOrAdd(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == text)
                    return node;
            }
            return nodes.Add(text);
        }

        private void dateTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            switch (node.Level)
            {
                case 0:
                    _history.Filter(new DateTime(int.Parse(node.Text), 1, 1), DateFilter.Year);
                    break;
                case 1:
                    _history.Filter(new DateTime(int.Parse(node.Parent.Text), TextFormatter.monthToInt(node.Text), 1), DateFilter.Month);
                    break;
                default:
                    _history.Filter(new DateTime(int.Parse(node.Parent.Parent.Text), TextFormatter.monthToInt(node.Parent.Text), int.Parse(node.Text)), DateFilter.Day);
                    break;
            }
            ShowPage();
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            if (searchTextBox.Text == string.Empty)
                _history.Load();
            else
                _history.Filter(searchTextBox.Text);
            ShowPage();
        }

        private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (typeComboBox.SelectedIndex)
            {
                case 1:
                    _history.Filter(MessageTypeFilter.Incoming);
                    break;
                case 2:
                    _history.Filter(MessageTypeFilter.Outcoming);
                    break;
                default:
                    _history.Load();
                    break;
            }
            ShowPage();
        }
    }
}
