namespace View
{
    partial class Settings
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
            this.label1 = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.udpPortTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tcpPortTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.filePortTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.countdownTimerTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.confirmTimerTextBox = new System.Windows.Forms.TextBox();
            this.enableHistoryCheckBox = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.historyPathTextBox = new System.Windows.Forms.TextBox();
            this.enableCssHistoryCheckBox = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cssHistoryPathTextBox = new System.Windows.Forms.TextBox();
            this.enableCssMessageLogCheckBox = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cssMessageLogPathTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.filePathTextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.networkInterfaceComboBox = new System.Windows.Forms.ComboBox();
            this.saveToXMLCheckBox = new System.Windows.Forms.CheckBox();
            this.saveToRegistryCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Uživatelské jméno:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new System.Drawing.Point(150, 12);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new System.Drawing.Size(200, 20);
            this.userNameTextBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "UDP port:";
            // 
            // udpPortTextBox
            // 
            this.udpPortTextBox.Location = new System.Drawing.Point(150, 38);
            this.udpPortTextBox.Name = "udpPortTextBox";
            this.udpPortTextBox.Size = new System.Drawing.Size(200, 20);
            this.udpPortTextBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "TCP port:";
            // 
            // tcpPortTextBox
            // 
            this.tcpPortTextBox.Location = new System.Drawing.Point(150, 64);
            this.tcpPortTextBox.Name = "tcpPortTextBox";
            this.tcpPortTextBox.Size = new System.Drawing.Size(200, 20);
            this.tcpPortTextBox.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Port pro soubory:";
            // 
            // filePortTextBox
            // 
            this.filePortTextBox.Location = new System.Drawing.Point(150, 90);
            this.filePortTextBox.Name = "filePortTextBox";
            this.filePortTextBox.Size = new System.Drawing.Size(200, 20);
            this.filePortTextBox.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Odpočet neaktivity (s):";
            // 
            // countdownTimerTextBox
            // 
            this.countdownTimerTextBox.Location = new System.Drawing.Point(150, 116);
            this.countdownTimerTextBox.Name = "countdownTimerTextBox";
            this.countdownTimerTextBox.Size = new System.Drawing.Size(200, 20);
            this.countdownTimerTextBox.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 145);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Potvrzení spojení (s):";
            // 
            // confirmTimerTextBox
            // 
            this.confirmTimerTextBox.Location = new System.Drawing.Point(150, 142);
            this.confirmTimerTextBox.Name = "confirmTimerTextBox";
            this.confirmTimerTextBox.Size = new System.Drawing.Size(200, 20);
            this.confirmTimerTextBox.TabIndex = 11;
            // 
            // enableHistoryCheckBox
            // 
            this.enableHistoryCheckBox.AutoSize = true;
            this.enableHistoryCheckBox.Location = new System.Drawing.Point(150, 170);
            this.enableHistoryCheckBox.Name = "enableHistoryCheckBox";
            this.enableHistoryCheckBox.Size = new System.Drawing.Size(200, 20);
            this.enableHistoryCheckBox.TabIndex = 12;
            this.enableHistoryCheckBox.Text = "Ukládat historii";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 197);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Složka historie:";
            // 
            // historyPathTextBox
            // 
            this.historyPathTextBox.Location = new System.Drawing.Point(150, 194);
            this.historyPathTextBox.Name = "historyPathTextBox";
            this.historyPathTextBox.Size = new System.Drawing.Size(200, 20);
            this.historyPathTextBox.TabIndex = 14;
            // 
            // enableCssHistoryCheckBox
            // 
            this.enableCssHistoryCheckBox.AutoSize = true;
            this.enableCssHistoryCheckBox.Location = new System.Drawing.Point(150, 222);
            this.enableCssHistoryCheckBox.Name = "enableCssHistoryCheckBox";
            this.enableCssHistoryCheckBox.Size = new System.Drawing.Size(200, 20);
            this.enableCssHistoryCheckBox.TabIndex = 15;
            this.enableCssHistoryCheckBox.Text = "Styl historie";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 249);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(120, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "Styl historie (CSS):";
            // 
            // cssHistoryPathTextBox
            // 
            this.cssHistoryPathTextBox.Location = new System.Drawing.Point(150, 246);
            this.cssHistoryPathTextBox.Name = "cssHistoryPathTextBox";
            this.cssHistoryPathTextBox.Size = new System.Drawing.Size(200, 20);
            this.cssHistoryPathTextBox.TabIndex = 17;
            // 
            // enableCssMessageLogCheckBox
            // 
            this.enableCssMessageLogCheckBox.AutoSize = true;
            this.enableCssMessageLogCheckBox.Location = new System.Drawing.Point(150, 274);
            this.enableCssMessageLogCheckBox.Name = "enableCssMessageLogCheckBox";
            this.enableCssMessageLogCheckBox.Size = new System.Drawing.Size(200, 20);
            this.enableCssMessageLogCheckBox.TabIndex = 18;
            this.enableCssMessageLogCheckBox.Text = "Styl zpráv";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 301);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(120, 13);
            this.label9.TabIndex = 19;
            this.label9.Text = "Styl zpráv (CSS):";
            // 
            // cssMessageLogPathTextBox
            // 
            this.cssMessageLogPathTextBox.Location = new System.Drawing.Point(150, 298);
            this.cssMessageLogPathTextBox.Name = "cssMessageLogPathTextBox";
            this.cssMessageLogPathTextBox.Size = new System.Drawing.Size(200, 20);
            this.cssMessageLogPathTextBox.TabIndex = 20;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 327);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(120, 13);
            this.label10.TabIndex = 21;
            this.label10.Text = "Složka souborů:";
            // 
            // filePathTextBox
            // 
            this.filePathTextBox.Location = new System.Drawing.Point(150, 324);
            this.filePathTextBox.Name = "filePathTextBox";
            this.filePathTextBox.Size = new System.Drawing.Size(200, 20);
            this.filePathTextBox.TabIndex = 22;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(12, 353);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(120, 13);
            this.label11.TabIndex = 23;
            this.label11.Text = "Síťové rozhraní:";
            // 
            // networkInterfaceComboBox
            // 
            this.networkInterfaceComboBox.Location = new System.Drawing.Point(150, 350);
            this.networkInterfaceComboBox.Name = "networkInterfaceComboBox";
            this.networkInterfaceComboBox.Size = new System.Drawing.Size(200, 20);
            this.networkInterfaceComboBox.TabIndex = 24;
            this.networkInterfaceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // saveToXMLCheckBox
            // 
            this.saveToXMLCheckBox.AutoSize = true;
            this.saveToXMLCheckBox.Location = new System.Drawing.Point(150, 378);
            this.saveToXMLCheckBox.Name = "saveToXMLCheckBox";
            this.saveToXMLCheckBox.Size = new System.Drawing.Size(200, 20);
            this.saveToXMLCheckBox.TabIndex = 25;
            this.saveToXMLCheckBox.Text = "Ukládat do Config.xml";
            // 
            // saveToRegistryCheckBox
            // 
            this.saveToRegistryCheckBox.AutoSize = true;
            this.saveToRegistryCheckBox.Location = new System.Drawing.Point(150, 404);
            this.saveToRegistryCheckBox.Name = "saveToRegistryCheckBox";
            this.saveToRegistryCheckBox.Size = new System.Drawing.Size(200, 20);
            this.saveToRegistryCheckBox.TabIndex = 26;
            this.saveToRegistryCheckBox.Text = "Ukládat do registru";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(194, 436);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 27;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(275, 436);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 28;
            this.cancelButton.Text = "Zrušit";
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // Settings
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(362, 471);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.udpPortTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tcpPortTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.filePortTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.countdownTimerTextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.confirmTimerTextBox);
            this.Controls.Add(this.enableHistoryCheckBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.historyPathTextBox);
            this.Controls.Add(this.enableCssHistoryCheckBox);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cssHistoryPathTextBox);
            this.Controls.Add(this.enableCssMessageLogCheckBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cssMessageLogPathTextBox);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.filePathTextBox);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.networkInterfaceComboBox);
            this.Controls.Add(this.saveToXMLCheckBox);
            this.Controls.Add(this.saveToRegistryCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nastavení";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox userNameTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox udpPortTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tcpPortTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox filePortTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox countdownTimerTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox confirmTimerTextBox;
        private System.Windows.Forms.CheckBox enableHistoryCheckBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox historyPathTextBox;
        private System.Windows.Forms.CheckBox enableCssHistoryCheckBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox cssHistoryPathTextBox;
        private System.Windows.Forms.CheckBox enableCssMessageLogCheckBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox cssMessageLogPathTextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox filePathTextBox;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox networkInterfaceComboBox;
        private System.Windows.Forms.CheckBox saveToXMLCheckBox;
        private System.Windows.Forms.CheckBox saveToRegistryCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
