/*
 * Builds a borderless, always-on-top palette of smiley buttons from `./smileys/smileys.ini`. Each
 * line of that file that matches the pattern gives an image file and a text. The image becomes a
 * flat button, and the text becomes its tooltip and tag. Buttons are laid out seven per row. A
 * click raises OnSmileyClicked with the text's first word and hides the palette.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace View
{
    public partial class SmileysMenu : Form
    {

        public event EventHandler<SmileyEventArgs> OnSmileyClicked;

        public SmileysMenu()
        {
            InitializeComponent();

            ControlBox = false;
            this.Text = String.Empty;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            TopMost = true;

            LoadSmileys();
        }

        private void LoadSmileys()
        {
            // Captures two quoted fields. For example, a line `"smile.png", ":) :-)"` gives image
            // `smile.png` and text `:) :-)`.
            String regString = @"""([^""]+)"", ""([^""]+)";
            List<Button> buttons = new List<Button>();

            FileStream inStream = null; 
            TextReader reader = null;

            try
            {
                // The path is relative to the working directory. If the file or its folder is
                // missing or can't be read, the warning is shown and the palette stays empty.
                inStream = new FileStream("./smileys/smileys.ini", FileMode.Open, FileAccess.Read);
                reader = new StreamReader(inStream);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MessageBox.Show("Soubor obsahující definici smajlíku nebyl nalezen\n" +
                    " zprávy budou zobrazeny bez smajlíků", "Pozor!", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            string line = string.Empty;
            string buttonImagePath = string.Empty;
            string alternativeText = string.Empty;

            while ((line = reader.ReadLine()) != null)
            {
                Regex r = new Regex(regString, RegexOptions.CultureInvariant);
                MatchCollection matches = r.Matches(line);

                // Lines without a match, such as blank ones, are skipped, and only the first match
                // on a line is used.
                if (matches.Count > 0)
                {
                    buttonImagePath = matches[0].Groups[1].Value;
                    alternativeText = matches[0].Groups[2].Value;
                    Button smileyButton = new Button();

                    // A smiley whose image cannot be loaded is left out.
                    Image buttonImage;
                    try
                    {
                        buttonImage = Image.FromFile(Path.Combine("./smileys/", buttonImagePath));
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    smileyButton.FlatStyle = FlatStyle.Flat;
                    smileyButton.FlatAppearance.BorderSize = 0;
                    // The button is three pixels larger than its image each way.
                    smileyButton.Size = new System.Drawing.Size(buttonImage.Size.Width + 3, buttonImage.Size.Height + 3);
                    smileyButton.Image = buttonImage;
                    // The whole text is kept in Tag for the click handler.
                    smileyButton.Tag = alternativeText;
                    smileyButton.Click += new EventHandler(smileyButton_Click);
                    toolTip1.SetToolTip(smileyButton, alternativeText);

                    buttons.Add(smileyButton);
                }
            }

            reader.Close();
            inStream.Close();

            ArrangeButtons(buttons);
        }

        private void smileyButton_Click(object sender, EventArgs e)
        {
            var tag = (sender as Button).Tag as String;
            // Only the first space-separated word is sent, so `:) :-)` sends `:)`. Hiding rather
            // than closing keeps the loaded palette for later use.
            OnSmileyClicked(this, new SmileyEventArgs(tag.Split(' ').First()));
            this.Hide();
        }
        
        private void ArrangeButtons(List<Button> buttons)
        {
            int count = buttons.Count;
            int ButtonsInLine = 7;
            // For example, 10 buttons give Math.Ceiling(10 / 7.0) = 2 rows: the first row holds 7
            // buttons and the second row holds 3.
            int lines = (int)Math.Ceiling((double)count / ButtonsInLine);

            int i = 0;

            for (int y = 0; y < lines; y++)
            {
                for (int x = 0; x < ButtonsInLine; x++)
                {
                    if (i < buttons.Count)
                    {
                        // Buttons sit on a grid of the first button's size, as the window does.
                        buttons[i++].Location = new System.Drawing.Point(x * buttons[0].Width, y * buttons[0].Height);
                    }                   
                }
            }

            // With no buttons the window keeps its designer size.
            if (buttons.Count > 0)
            {
                // The width always covers seven columns, even when fewer buttons exist, so 10
                // buttons of width 27 give width 189.
                this.Size = new System.Drawing.Size((ButtonsInLine *(buttons[0].Width)),
                        (lines * (buttons[0].Height)));
            }

            this.Controls.AddRange(buttons.ToArray());
        }

    }

    /// <summary>
    /// Carries the smiley text chosen from the palette.
    /// </summary>
    public class SmileyEventArgs : EventArgs
    {
        public string Smiley { get; private set; }

        public SmileyEventArgs(string smiley)
        {
            Smiley = smiley;
        }
    }
}
