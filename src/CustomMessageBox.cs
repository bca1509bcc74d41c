/*
 * Shows a small fixed-size dialog with a message, a clickable link and an optional standard system
 * icon. The constructor lays out the controls, applies localized strings, draws the icon and then
 * sets the caller's texts. Clicking the link starts the link text itself through the shell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using ResourceManagement;

namespace SX8RPrinter
{
    public class CustomMessageBox : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Label lblMessage;
        private LinkLabel linklblMessage;
        private PictureBox picIcon;
        private Button btnOK;

        public CustomMessageBox(string message, string linkmessage, string caption, MessageBoxIcon argIcon)
        {
            InitializeComponent();
            // Runs before the text assignments below, so the caller's message, link text and
            // caption are the last values written to those controls here.
            MultiLanguage.Default.UpdateStrings(this);
            SetIcon(argIcon);

            lblMessage.Text = message;
            linklblMessage.Text = linkmessage;
            // linkmessage must not be null because its Length is read; the whole text becomes one
            // link whose data is that same text.
            linklblMessage.Links.Add(0, linkmessage.Length, linkmessage);

            this.Text = caption;
        }

        /// <summary>
        /// Draws the chosen system icon at the top left of a bitmap sized like picIcon (32 by 32).
        /// Enum aliases share values, so Stop and Hand take the Error branch and Asterisk takes the
        /// Information branch.
        /// </summary>
        protected void SetIcon(MessageBoxIcon argIcon)
        {
            Bitmap b = new Bitmap(picIcon.Width, picIcon.Height);
            using (Graphics g = Graphics.FromImage(b))
            {

                switch (argIcon)
                {
                    case MessageBoxIcon.Error:
                        g.DrawIcon(SystemIcons.Error, 0, 0);
                        break;
                    case MessageBoxIcon.Question:
                        g.DrawIcon(SystemIcons.Question, 0, 0);
                        break;
                    case MessageBoxIcon.Warning:
                        g.DrawIcon(SystemIcons.Warning, 0, 0);
                        break;
                    case MessageBoxIcon.Information:
                        g.DrawIcon(SystemIcons.Information, 0, 0);
                        break;
                    // Any other icon value leaves the picture box empty and releases the unused bitmap.
                    default:
                        g.Dispose();
                        b.Dispose();
                        return;
                }
            }

            picIcon.Image = b;
        }

        /// <summary>
        /// A failure to start the link is shown with its exception text instead of leaving the
        /// event handler.
        /// </summary>
        private void linklblMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                VisitLink();
            }
            catch (System.Exception err)
            {
                System.Windows.Forms.MessageBox.Show(err.Message);
            }
        }
        private void VisitLink()
        {
            linklblMessage.LinkVisited = true;

            // Links[0] is the single link added by the constructor. Shell execution lets a URL
            // open in its default handler rather than being run as a program.
            string strURL = linklblMessage.Links[0].LinkData.ToString();

            Process.Start(new ProcessStartInfo
            {
                FileName = strURL,
                UseShellExecute = true
            });
        }

            protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.linklblMessage = new System.Windows.Forms.LinkLabel();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(55, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(427, 49);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "label1";
            // 
            // linklblMessage
            // 
            this.linklblMessage.Location = new System.Drawing.Point(55, 61);
            this.linklblMessage.Name = "linklblMessage";
            this.linklblMessage.Size = new System.Drawing.Size(427, 40);
            this.linklblMessage.TabIndex = 1;
            this.linklblMessage.TabStop = true;
            this.linklblMessage.Text = "linkLabel1";
            this.linklblMessage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblMessage_LinkClicked);
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(12, 12);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.TabIndex = 2;
            this.picIcon.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(348, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(116, 26);
            this.btnOK.TabIndex = 3;
            this.btnOK.Tag = "\"TXT=OK_0;\"";
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // CustomMessageBox
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(489, 142);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.linklblMessage);
            this.Controls.Add(this.lblMessage);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CustomMessageBox";
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
