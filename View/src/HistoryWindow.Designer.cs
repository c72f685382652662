namespace View
{
    partial class HistoryWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dateTreeView = new System.Windows.Forms.TreeView();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.typeComboBox = new System.Windows.Forms.ComboBox();
            this.historyBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // dateTreeView
            // 
            this.dateTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dateTreeView.Location = new System.Drawing.Point(12, 41);
            this.dateTreeView.Name = "dateTreeView";
            this.dateTreeView.Size = new System.Drawing.Size(150, 409);
            this.dateTreeView.TabIndex = 3;
            this.dateTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.dateTreeView_AfterSelect);
            // 
            // searchTextBox
            // 
            this.searchTextBox.Location = new System.Drawing.Point(12, 12);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(200, 20);
            this.searchTextBox.TabIndex = 0;
            // 
            // searchButton
            // 
            this.searchButton.Location = new System.Drawing.Point(218, 10);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(75, 23);
            this.searchButton.TabIndex = 1;
            this.searchButton.Text = "Hledat";
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // typeComboBox
            // 
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.Items.AddRange(new object[] { "Všechny zprávy", "Příchozí", "Odchozí" });
            this.typeComboBox.Location = new System.Drawing.Point(299, 11);
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.Size = new System.Drawing.Size(140, 21);
            this.typeComboBox.TabIndex = 2;
            // 
            // historyBrowser
            // 
            this.historyBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.historyBrowser.Location = new System.Drawing.Point(168, 41);
            this.historyBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.historyBrowser.Name = "historyBrowser";
            this.historyBrowser.Size = new System.Drawing.Size(454, 409);
            this.historyBrowser.TabIndex = 4;
            // 
            // HistoryWindow
            // 
            this.AcceptButton = this.searchButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 462);
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.searchButton);
            this.Controls.Add(this.typeComboBox);
            this.Controls.Add(this.dateTreeView);
            this.Controls.Add(this.historyBrowser);
            this.Name = "HistoryWindow";
            this.Text = "Historie";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView dateTreeView;
        private System.Windows.Forms.TextBox searchTextBox;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.ComboBox typeComboBox;
        private System.Windows.Forms.WebBrowser historyBrowser;
    }
}
