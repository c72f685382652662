using System;
using System.IO;
using System.Windows.Forms;
using Model;

namespace View
{
    /// <summary>
    /// Asks whether to take a file that a contact offers: Yes or No.
    /// </summary>
    public partial class FileAcceptDialog : Form
    {
        /// <summary>
        /// Folder where received files are saved.
        /// </summary>
        public static string FilePath { get; set; }

        public FileAcceptDialog(SendFileInfo fileInfo)
        {
            InitializeComponent();

            contactNameLabel.Text = fileInfo.From.UserName;
            fileNameLabel.Text = fileInfo.FileName;
            fileSizeLabel.Text = TextFormatter.FileSizeToString(fileInfo.FileLength);
            filePathLabel.Text = Path.GetFullPath(FilePath);
        }
    }
}
