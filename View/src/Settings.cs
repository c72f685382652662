/*
 * A Windows Forms dialog that edits the program's settings as string pairs in a
 * NameValueCollection. Each constructor first builds the network interface list and then fills the
 * controls, either with first-start defaults or from a loaded collection. Configuration reads the
 * controls back into a new collection under the same keys, and the OK handler checks the input
 * before the dialog closes with DialogResult.OK.
 */
using System;
using System.Collections.Specialized;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace View
{
    /// <summary>
    /// Settings dialog. Configuration holds the 16 values that LoadSettings reads, without Guid,
    /// which ExMain adds itself.
    /// </summary>
    public partial class Settings : Form
    {
        /// <summary>
        /// Defaults for a first start.
        /// </summary>
        public Settings()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the combo box exists only then; it leaves the
            // empty entry selected, and this constructor keeps it, so a first start has no
            // interface chosen.
            LoadNetworkInterfaces();

            userNameTextBox.Text = Environment.UserName;
            // Ports and timers are kept as text and are checked as integers only when OK is
            // pressed.
            udpPortTextBox.Text = "9090";
            tcpPortTextBox.Text = "9091";
            filePortTextBox.Text = "9092";
            countdownTimerTextBox.Text = "60";
            confirmTimerTextBox.Text = "60";
            enableHistoryCheckBox.Checked = true;
            historyPathTextBox.Text = "history";
            enableCssHistoryCheckBox.Checked = true;
            cssHistoryPathTextBox.Text = "style.css";
            enableCssMessageLogCheckBox.Checked = true;
            cssMessageLogPathTextBox.Text = "style.css";
            filePathTextBox.Text = "files";
            saveToXMLCheckBox.Checked = true;
            saveToRegistryCheckBox.Checked = false;
        }

        /// <summary>
        /// Filled from a loaded configuration.
        /// </summary>
        public Settings(NameValueCollection config)
        {
            InitializeComponent();
            LoadNetworkInterfaces();

            // The indexer gives null for a key the collection lacks.
            userNameTextBox.Text = config["UserName"];
            udpPortTextBox.Text = config["UdpPort"];
            tcpPortTextBox.Text = config["TcpPort"];
            filePortTextBox.Text = config["FilePort"];
            countdownTimerTextBox.Text = config["CountdownTimer"];
            confirmTimerTextBox.Text = config["ConfirmTimer"];
            // bool.Parse accepts True or False in any case, with surrounding spaces ignored, and
            // throws on anything else, including null from a missing key; Configuration writes
            // these with bool.ToString, so its output reads back.
            enableHistoryCheckBox.Checked = bool.Parse(config["EnableHistory"]);
            historyPathTextBox.Text = config["HistoryPath"];
            enableCssHistoryCheckBox.Checked = bool.Parse(config["EnableCssHistory"]);
            cssHistoryPathTextBox.Text = config["CssHistoryPath"];
            enableCssMessageLogCheckBox.Checked = bool.Parse(config["EnableCssMessageLog"]);
            cssMessageLogPathTextBox.Text = config["CssMessageLogPath"];
            filePathTextBox.Text = config["FilePath"];
            // SelectedItem is matched by string equality against the interface IDs; an ID not in
            // the list, such as one for an adapter no longer present, leaves the empty entry from
            // LoadNetworkInterfaces selected.
            networkInterfaceComboBox.SelectedItem = config["NetworkInterfaceID"];
            saveToXMLCheckBox.Checked = bool.Parse(config["SaveToXML"]);
            saveToRegistryCheckBox.Checked = bool.Parse(config["SaveToRegistry"]);
        }

        public NameValueCollection Configuration
        {
            get
            {
                // A fresh collection on every read, so a caller's changes to it do not reach the
                // dialog.
                NameValueCollection config = new NameValueCollection();
                config.Add("UserName", userNameTextBox.Text);
                config.Add("UdpPort", udpPortTextBox.Text);
                config.Add("TcpPort", tcpPortTextBox.Text);
                config.Add("FilePort", filePortTextBox.Text);
                config.Add("CountdownTimer", countdownTimerTextBox.Text);
                config.Add("ConfirmTimer", confirmTimerTextBox.Text);
                config.Add("EnableHistory", enableHistoryCheckBox.Checked.ToString());
                config.Add("HistoryPath", historyPathTextBox.Text);
                config.Add("EnableCssHistory", enableCssHistoryCheckBox.Checked.ToString());
                config.Add("CssHistoryPath", cssHistoryPathTextBox.Text);
                config.Add("EnableCssMessageLog", enableCssMessageLogCheckBox.Checked.ToString());
                config.Add("CssMessageLogPath", cssMessageLogPathTextBox.Text);
                config.Add("FilePath", filePathTextBox.Text);
                // The cast holds because only strings are put in the list; the empty entry yields
                // an empty string.
                config.Add("NetworkInterfaceID", (string)networkInterfaceComboBox.SelectedItem);
                config.Add("SaveToXML", saveToXMLCheckBox.Checked.ToString());
                config.Add("SaveToRegistry", saveToRegistryCheckBox.Checked.ToString());
                return config;
            }
        }

        /// <summary>
        /// The empty choice first: the address is then found automatically.
        /// </summary>
        private void LoadNetworkInterfaces()
        {
            // Entries are interface IDs, not display names, so the saved value is the ID that the
            // second constructor matches.
            networkInterfaceComboBox.Items.Add(string.Empty);
            foreach (NetworkInterface iface in NetworkInterface.GetAllNetworkInterfaces())
                networkInterfaceComboBox.Items.Add(iface.Id);
            networkInterfaceComboBox.SelectedIndex = 0;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            int number;
            // Trim makes a name of only spaces count as empty; returning without setting
            // DialogResult keeps the dialog open for correction.
            if (userNameTextBox.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Zadejte uživatelské jméno", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only int.TryParse is applied, so any Int32 passes, e.g. -5 or 70000, while an empty
            // box or text like 60s stops at the first failing field with one shared error message.
            foreach (TextBox box in new TextBox[] { udpPortTextBox, tcpPortTextBox, filePortTextBox, countdownTimerTextBox, confirmTimerTextBox })
            {
                if (!int.TryParse(box.Text, out number))
                {
                    MessageBox.Show("Porty a časovače musí být celá čísla", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Reached only when every check passed; a caller of ShowDialog then gets OK and can
            // read Configuration.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
