/*
 * A small tool window holding one progress bar; updateValue caps the value at the maximum set by
 * setMax, then pumps window messages so the bar repaints mid-work.
 */
using System;
using System.Windows.Forms;

namespace HRT2
{
    public class progressReport : Form
    {
        private System.Windows.Forms.ProgressBar progressBar;

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 23);
            this.progressBar.TabIndex = 0;
            // 
            // progressReport
            // 
            this.ClientSize = new System.Drawing.Size(384, 47);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "progressReport";
            this.Text = "Progress";
            this.ResumeLayout(false);
        }

        public progressReport()
        {
            InitializeComponent();
        }

        public void setMax(int max)
        {
            progressBar.Maximum = max;
        }

        public void updateValue(int value)
        {
            progressBar.Value = Math.Min(value, progressBar.Maximum);
            Application.DoEvents();
        }
    }
}
