namespace HRT2
{
    partial class TravelControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.deleteTravelPathButton = new System.Windows.Forms.Button();
            this.stepBackButton = new System.Windows.Forms.Button();
            this.stepFowardButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.displayTravelButton = new System.Windows.Forms.Button();
            this.oneStepCheckBox = new System.Windows.Forms.CheckBox();
            this.keepTravelPathcheckBox = new System.Windows.Forms.CheckBox();
            this.displaySpeedTextBox = new System.Windows.Forms.TextBox();
            this.displaySpeedLabel = new System.Windows.Forms.Label();
            this.displaySpeedTrackBar = new System.Windows.Forms.TrackBar();
            this.saveTravelButton = new System.Windows.Forms.Button();
            this.mpsLabel = new System.Windows.Forms.Label();
            this.dateLabel = new System.Windows.Forms.Label();
            this.fixLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.displaySpeedTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar1
            // 
            this.trackBar1.Location = new System.Drawing.Point(12, 12);
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(247, 45);
            this.trackBar1.TabIndex = 0;
            // 
            // deleteTravelPathButton
            // 
            this.deleteTravelPathButton.Location = new System.Drawing.Point(12, 63);
            this.deleteTravelPathButton.Name = "deleteTravelPathButton";
            this.deleteTravelPathButton.Size = new System.Drawing.Size(111, 23);
            this.deleteTravelPathButton.TabIndex = 1;
            this.deleteTravelPathButton.Text = "Delete Travel Path";
            this.deleteTravelPathButton.UseVisualStyleBackColor = true;
            this.deleteTravelPathButton.Click += new System.EventHandler(this.deleteTravelPathButton_Click);
            // 
            // stepBackButton
            // 
            this.stepBackButton.Enabled = false;
            this.stepBackButton.Location = new System.Drawing.Point(157, 63);
            this.stepBackButton.Name = "stepBackButton";
            this.stepBackButton.Size = new System.Drawing.Size(75, 23);
            this.stepBackButton.TabIndex = 2;
            this.stepBackButton.Text = "Step Back";
            this.stepBackButton.UseVisualStyleBackColor = true;
            this.stepBackButton.Click += new System.EventHandler(this.stepBackButton_Click);
            // 
            // stepFowardButton
            // 
            this.stepFowardButton.Enabled = false;
            this.stepFowardButton.Location = new System.Drawing.Point(238, 63);
            this.stepFowardButton.Name = "stepFowardButton";
            this.stepFowardButton.Size = new System.Drawing.Size(82, 23);
            this.stepFowardButton.TabIndex = 3;
            this.stepFowardButton.Text = "Step Foward";
            this.stepFowardButton.UseVisualStyleBackColor = true;
            this.stepFowardButton.Click += new System.EventHandler(this.stepFowardButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Location = new System.Drawing.Point(340, 63);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 4;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // displayTravelButton
            // 
            this.displayTravelButton.Location = new System.Drawing.Point(421, 63);
            this.displayTravelButton.Name = "displayTravelButton";
            this.displayTravelButton.Size = new System.Drawing.Size(88, 23);
            this.displayTravelButton.TabIndex = 5;
            this.displayTravelButton.Text = "Display Travel";
            this.displayTravelButton.UseVisualStyleBackColor = true;
            this.displayTravelButton.Click += new System.EventHandler(this.displayTravelButton_Click);
            // 
            // oneStepCheckBox
            // 
            this.oneStepCheckBox.AutoSize = true;
            this.oneStepCheckBox.Location = new System.Drawing.Point(13, 104);
            this.oneStepCheckBox.Name = "oneStepCheckBox";
            this.oneStepCheckBox.Size = new System.Drawing.Size(118, 17);
            this.oneStepCheckBox.TabIndex = 6;
            this.oneStepCheckBox.Text = "One Step at a Time";
            this.oneStepCheckBox.UseVisualStyleBackColor = true;
            this.oneStepCheckBox.CheckedChanged += new System.EventHandler(this.oneStepCheckBox_CheckedChanged);
            // 
            // keepTravelPathcheckBox
            // 
            this.keepTravelPathcheckBox.AutoSize = true;
            this.keepTravelPathcheckBox.Checked = true;
            this.keepTravelPathcheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.keepTravelPathcheckBox.Location = new System.Drawing.Point(13, 128);
            this.keepTravelPathcheckBox.Name = "keepTravelPathcheckBox";
            this.keepTravelPathcheckBox.Size = new System.Drawing.Size(109, 17);
            this.keepTravelPathcheckBox.TabIndex = 7;
            this.keepTravelPathcheckBox.Text = "Keep Travel Path";
            this.keepTravelPathcheckBox.UseVisualStyleBackColor = true;
            this.keepTravelPathcheckBox.CheckedChanged += new System.EventHandler(this.keepTravelPathcheckBox_CheckedChanged);
            // 
            // displaySpeedTextBox
            // 
            this.displaySpeedTextBox.Location = new System.Drawing.Point(190, 102);
            this.displaySpeedTextBox.Name = "displaySpeedTextBox";
            this.displaySpeedTextBox.Size = new System.Drawing.Size(39, 20);
            this.displaySpeedTextBox.TabIndex = 8;
            this.displaySpeedTextBox.Text = ".50";
            this.displaySpeedTextBox.TextChanged += new System.EventHandler(this.displaySpeedTextBox_TextChanged);
            // 
            // displaySpeedLabel
            // 
            this.displaySpeedLabel.AutoSize = true;
            this.displaySpeedLabel.Location = new System.Drawing.Point(235, 105);
            this.displaySpeedLabel.Name = "displaySpeedLabel";
            this.displaySpeedLabel.Size = new System.Drawing.Size(98, 13);
            this.displaySpeedLabel.TabIndex = 9;
            this.displaySpeedLabel.Text = "Display Speed(sec)";
            // 
            // displaySpeedTrackBar
            // 
            this.displaySpeedTrackBar.Location = new System.Drawing.Point(178, 127);
            this.displaySpeedTrackBar.Maximum = 99;
            this.displaySpeedTrackBar.Minimum = 1;
            this.displaySpeedTrackBar.Name = "displaySpeedTrackBar";
            this.displaySpeedTrackBar.Size = new System.Drawing.Size(176, 45);
            this.displaySpeedTrackBar.TabIndex = 10;
            this.displaySpeedTrackBar.Value = 50;
            this.displaySpeedTrackBar.Scroll += new System.EventHandler(this.displaySpeedTrackBar_Scroll);
            // 
            // saveTravelButton
            // 
            this.saveTravelButton.Location = new System.Drawing.Point(421, 137);
            this.saveTravelButton.Name = "saveTravelButton";
            this.saveTravelButton.Size = new System.Drawing.Size(88, 23);
            this.saveTravelButton.TabIndex = 11;
            this.saveTravelButton.Text = "Save Travel";
            this.saveTravelButton.UseVisualStyleBackColor = true;
            this.saveTravelButton.Click += new System.EventHandler(this.saveTravelButton_Click);
            // 
            // mpsLabel
            // 
            this.mpsLabel.AutoSize = true;
            this.mpsLabel.Location = new System.Drawing.Point(277, 12);
            this.mpsLabel.Name = "mpsLabel";
            this.mpsLabel.Size = new System.Drawing.Size(172, 13);
            this.mpsLabel.TabIndex = 12;
            this.mpsLabel.Text = "Meters per Second: 0   Distance: 0";
            // 
            // dateLabel
            // 
            this.dateLabel.AutoSize = true;
            this.dateLabel.Location = new System.Drawing.Point(277, 25);
            this.dateLabel.Name = "dateLabel";
            this.dateLabel.Size = new System.Drawing.Size(33, 13);
            this.dateLabel.TabIndex = 14;
            this.dateLabel.Text = "Date:";
            // 
            // fixLabel
            // 
            this.fixLabel.AutoSize = true;
            this.fixLabel.Location = new System.Drawing.Point(277, 38);
            this.fixLabel.Name = "fixLabel";
            this.fixLabel.Size = new System.Drawing.Size(43, 13);
            this.fixLabel.TabIndex = 15;
            this.fixLabel.Text = "Fix: 0/0";
            // 
            // TravelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 188);
            this.Controls.Add(this.fixLabel);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.mpsLabel);
            this.Controls.Add(this.saveTravelButton);
            this.Controls.Add(this.displaySpeedTrackBar);
            this.Controls.Add(this.displaySpeedLabel);
            this.Controls.Add(this.displaySpeedTextBox);
            this.Controls.Add(this.keepTravelPathcheckBox);
            this.Controls.Add(this.oneStepCheckBox);
            this.Controls.Add(this.displayTravelButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.stepFowardButton);
            this.Controls.Add(this.stepBackButton);
            this.Controls.Add(this.deleteTravelPathButton);
            this.Controls.Add(this.trackBar1);
            this.DoubleBuffered = true;
            this.Name = "TravelControl";
            this.Text = "Display Travel";
            this.Load += new System.EventHandler(this.travelControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.displaySpeedTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Button deleteTravelPathButton;
        private System.Windows.Forms.Button stepBackButton;
        private System.Windows.Forms.Button stepFowardButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button displayTravelButton;
        private System.Windows.Forms.CheckBox oneStepCheckBox;
        private System.Windows.Forms.CheckBox keepTravelPathcheckBox;
        private System.Windows.Forms.TextBox displaySpeedTextBox;
        private System.Windows.Forms.Label displaySpeedLabel;
        private System.Windows.Forms.TrackBar displaySpeedTrackBar;
        private System.Windows.Forms.Button saveTravelButton;
        private System.Windows.Forms.Label mpsLabel;
        private System.Windows.Forms.Label dateLabel;
        private System.Windows.Forms.Label fixLabel;
    }
}
