namespace View
{
    partial class MessageNotify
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
            this.contactLabel = new System.Windows.Forms.Label();
            this.messageLabel = new System.Windows.Forms.Label();
            this.replyTextBox = new System.Windows.Forms.TextBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // contactLabel
            // 
            this.contactLabel.AutoSize = true;
            this.contactLabel.Font = new System.Drawing.Font("Cambria", 10F, System.Drawing.FontStyle.Bold);
            this.contactLabel.Location = new System.Drawing.Point(8, 6);
            this.contactLabel.Name = "contactLabel";
            this.contactLabel.Size = new System.Drawing.Size(70, 17);
            this.contactLabel.TabIndex = 0;
            this.contactLabel.Text = "%contact%";
            this.contactLabel.Click += new System.EventHandler(this.notify_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(8, 28);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(180, 60);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = "%message%";
            this.messageLabel.Click += new System.EventHandler(this.notify_Click);
            // 
            // replyTextBox
            // 
            this.replyTextBox.Location = new System.Drawing.Point(8, 94);
            this.replyTextBox.Name = "replyTextBox";
            this.replyTextBox.Size = new System.Drawing.Size(180, 20);
            this.replyTextBox.TabIndex = 2;
            this.replyTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.replyTextBox_KeyDown);
            // 
            // closeButton
            // 
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeButton.Location = new System.Drawing.Point(170, 4);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(20, 20);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "x";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // MessageNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(196, 122);
            this.Controls.Add(this.contactLabel);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.replyTextBox);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessageNotify";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MessageNotify";
            this.TopMost = true;
            this.Click += new System.EventHandler(this.notify_Click);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MessageNotify_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label contactLabel;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.TextBox replyTextBox;
        private System.Windows.Forms.Button closeButton;
    }
}
