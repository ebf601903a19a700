/*
 * A fixed-size dialog, centred on its owner and kept out of the taskbar, whose only control is an
 * OK button.
 */
using System;
using System.Windows.Forms;

namespace MelroNix
{
    /// <summary>
    /// Settings dialog opened from the toolbar's hidden restore menu; in its plainest form it only
    /// shows itself and closes with OK.
    /// </summary>
    public class LayReatorSet : Form
    {
        /// <summary>
        /// Both the accept and the cancel button, so Enter and Escape both close the dialog with
        /// DialogResult.OK.
        /// </summary>
        private Button okButton;

        public LayReatorSet()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(197, 80);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            // 
            // LayReatorSet
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(284, 115);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayReatorSet";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LayReatorSet";
            this.ResumeLayout(false);
        }
    }
}
