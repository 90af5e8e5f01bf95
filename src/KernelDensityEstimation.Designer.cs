namespace HRT2
{
    partial class KernelDensityEstimation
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
            this.inputLayerLabel = new System.Windows.Forms.Label();
            this.inputLayerComboBox = new System.Windows.Forms.ComboBox();
            this.settingsTabControl = new System.Windows.Forms.TabControl();
            this.kernelSettingsTabPage = new System.Windows.Forms.TabPage();
            this.bandwidthGroupBox = new System.Windows.Forms.GroupBox();
            this.hrefRadioButton = new System.Windows.Forms.RadioButton();
            this.lscvRadioButton = new System.Windows.Forms.RadioButton();
            this.bcvRadioButton = new System.Windows.Forms.RadioButton();
            this.manualRadioButton = new System.Windows.Forms.RadioButton();
            this.manualBandwidthTextBox = new System.Windows.Forms.TextBox();
            this.proportionRadioButton = new System.Windows.Forms.RadioButton();
            this.proportionTextBox = new System.Windows.Forms.TextBox();
            this.kernelGroupBox = new System.Windows.Forms.GroupBox();
            this.fixedKernelRadioButton = new System.Windows.Forms.RadioButton();
            this.adaptiveKernelRadioButton = new System.Windows.Forms.RadioButton();
            this.unitVarianceCheckBox = new System.Windows.Forms.CheckBox();
            this.outputTabPage = new System.Windows.Forms.TabPage();
            this.outputFolderLabel = new System.Windows.Forms.Label();
            this.outputFolderTextBox = new System.Windows.Forms.TextBox();
            this.outputNameLabel = new System.Windows.Forms.Label();
            this.outputNameTextBox = new System.Windows.Forms.TextBox();
            this.cellSizeLabel = new System.Windows.Forms.Label();
            this.cellSizeTextBox = new System.Windows.Forms.TextBox();
            this.scalingFactorLabel = new System.Windows.Forms.Label();
            this.scalingFactorTextBox = new System.Windows.Forms.TextBox();
            this.isoplethsLabel = new System.Windows.Forms.Label();
            this.isoplethsTextBox = new System.Windows.Forms.TextBox();
            this.linesCheckBox = new System.Windows.Forms.CheckBox();
            this.polygonsCheckBox = new System.Windows.Forms.CheckBox();
            this.donutsCheckBox = new System.Windows.Forms.CheckBox();
            this.calculateButton = new System.Windows.Forms.Button();
            this.resultsTextBox = new System.Windows.Forms.TextBox();
            this.settingsTabControl.SuspendLayout();
            this.kernelSettingsTabPage.SuspendLayout();
            this.bandwidthGroupBox.SuspendLayout();
            this.kernelGroupBox.SuspendLayout();
            this.outputTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // inputLayerLabel
            // 
            this.inputLayerLabel.AutoSize = true;
            this.inputLayerLabel.Location = new System.Drawing.Point(12, 15);
            this.inputLayerLabel.Name = "inputLayerLabel";
            this.inputLayerLabel.Text = "Input Points";
            // 
            // inputLayerComboBox
            // 
            this.inputLayerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inputLayerComboBox.Location = new System.Drawing.Point(100, 12);
            this.inputLayerComboBox.Name = "inputLayerComboBox";
            this.inputLayerComboBox.Size = new System.Drawing.Size(308, 21);
            // 
            // settingsTabControl
            // 
            this.settingsTabControl.Controls.Add(this.kernelSettingsTabPage);
            this.settingsTabControl.Controls.Add(this.outputTabPage);
            this.settingsTabControl.Location = new System.Drawing.Point(12, 45);
            this.settingsTabControl.Name = "settingsTabControl";
            this.settingsTabControl.Size = new System.Drawing.Size(396, 200);
            // 
            // kernelSettingsTabPage
            // 
            this.kernelSettingsTabPage.Controls.Add(this.bandwidthGroupBox);
            this.kernelSettingsTabPage.Controls.Add(this.kernelGroupBox);
            this.kernelSettingsTabPage.Controls.Add(this.unitVarianceCheckBox);
            this.kernelSettingsTabPage.Name = "kernelSettingsTabPage";
            this.kernelSettingsTabPage.Text = "Kernel Settings";
            // 
            // bandwidthGroupBox
            // 
            this.bandwidthGroupBox.Controls.Add(this.hrefRadioButton);
            this.bandwidthGroupBox.Controls.Add(this.lscvRadioButton);
            this.bandwidthGroupBox.Controls.Add(this.bcvRadioButton);
            this.bandwidthGroupBox.Controls.Add(this.manualRadioButton);
            this.bandwidthGroupBox.Controls.Add(this.manualBandwidthTextBox);
            this.bandwidthGroupBox.Controls.Add(this.proportionRadioButton);
            this.bandwidthGroupBox.Controls.Add(this.proportionTextBox);
            this.bandwidthGroupBox.Location = new System.Drawing.Point(6, 6);
            this.bandwidthGroupBox.Name = "bandwidthGroupBox";
            this.bandwidthGroupBox.Size = new System.Drawing.Size(220, 160);
            this.bandwidthGroupBox.Text = "Bandwidth";
            // 
            // hrefRadioButton
            // 
            this.hrefRadioButton.AutoSize = true;
            this.hrefRadioButton.Checked = true;
            this.hrefRadioButton.Location = new System.Drawing.Point(10, 20);
            this.hrefRadioButton.Name = "hrefRadioButton";
            this.hrefRadioButton.Text = "HREF";
            // 
            // lscvRadioButton
            // 
            this.lscvRadioButton.AutoSize = true;
            this.lscvRadioButton.Location = new System.Drawing.Point(10, 45);
            this.lscvRadioButton.Name = "lscvRadioButton";
            this.lscvRadioButton.Text = "LSCV";
            // 
            // bcvRadioButton
            // 
            this.bcvRadioButton.AutoSize = true;
            this.bcvRadioButton.Location = new System.Drawing.Point(10, 70);
            this.bcvRadioButton.Name = "bcvRadioButton";
            this.bcvRadioButton.Text = "BCV";
            // 
            // manualRadioButton
            // 
            this.manualRadioButton.AutoSize = true;
            this.manualRadioButton.Location = new System.Drawing.Point(10, 95);
            this.manualRadioButton.Name = "manualRadioButton";
            this.manualRadioButton.Text = "Manual (map units)";
            // 
            // manualBandwidthTextBox
            // 
            this.manualBandwidthTextBox.Location = new System.Drawing.Point(150, 94);
            this.manualBandwidthTextBox.Name = "manualBandwidthTextBox";
            this.manualBandwidthTextBox.Size = new System.Drawing.Size(60, 20);
            // 
            // proportionRadioButton
            // 
            this.proportionRadioButton.AutoSize = true;
            this.proportionRadioButton.Location = new System.Drawing.Point(10, 120);
            this.proportionRadioButton.Name = "proportionRadioButton";
            this.proportionRadioButton.Text = "Proportion of HREF";
            // 
            // proportionTextBox
            // 
            this.proportionTextBox.Location = new System.Drawing.Point(150, 119);
            this.proportionTextBox.Name = "proportionTextBox";
            this.proportionTextBox.Size = new System.Drawing.Size(60, 20);
            // 
            // kernelGroupBox
            // 
            this.kernelGroupBox.Controls.Add(this.fixedKernelRadioButton);
            this.kernelGroupBox.Controls.Add(this.adaptiveKernelRadioButton);
            this.kernelGroupBox.Location = new System.Drawing.Point(232, 6);
            this.kernelGroupBox.Name = "kernelGroupBox";
            this.kernelGroupBox.Size = new System.Drawing.Size(150, 70);
            this.kernelGroupBox.Text = "Kernel";
            // 
            // fixedKernelRadioButton
            // 
            this.fixedKernelRadioButton.AutoSize = true;
            this.fixedKernelRadioButton.Checked = true;
            this.fixedKernelRadioButton.Location = new System.Drawing.Point(10, 20);
            this.fixedKernelRadioButton.Name = "fixedKernelRadioButton";
            this.fixedKernelRadioButton.Text = "Fixed";
            // 
            // adaptiveKernelRadioButton
            // 
            this.adaptiveKernelRadioButton.AutoSize = true;
            this.adaptiveKernelRadioButton.Location = new System.Drawing.Point(10, 45);
            this.adaptiveKernelRadioButton.Name = "adaptiveKernelRadioButton";
            this.adaptiveKernelRadioButton.Text = "Adaptive";
            // 
            // unitVarianceCheckBox
            // 
            this.unitVarianceCheckBox.AutoSize = true;
            this.unitVarianceCheckBox.Location = new System.Drawing.Point(238, 90);
            this.unitVarianceCheckBox.Name = "unitVarianceCheckBox";
            this.unitVarianceCheckBox.Text = "Rescale to Unit Variance";
            // 
            // outputTabPage
            // 
            this.outputTabPage.Controls.Add(this.outputFolderLabel);
            this.outputTabPage.Controls.Add(this.outputFolderTextBox);
            this.outputTabPage.Controls.Add(this.outputNameLabel);
            this.outputTabPage.Controls.Add(this.outputNameTextBox);
            this.outputTabPage.Controls.Add(this.cellSizeLabel);
            this.outputTabPage.Controls.Add(this.cellSizeTextBox);
            this.outputTabPage.Controls.Add(this.scalingFactorLabel);
            this.outputTabPage.Controls.Add(this.scalingFactorTextBox);
            this.outputTabPage.Controls.Add(this.isoplethsLabel);
            this.outputTabPage.Controls.Add(this.isoplethsTextBox);
            this.outputTabPage.Controls.Add(this.linesCheckBox);
            this.outputTabPage.Controls.Add(this.polygonsCheckBox);
            this.outputTabPage.Controls.Add(this.donutsCheckBox);
            this.outputTabPage.Name = "outputTabPage";
            this.outputTabPage.Text = "Output";
            // 
            // outputFolderLabel
            // 
            this.outputFolderLabel.AutoSize = true;
            this.outputFolderLabel.Location = new System.Drawing.Point(6, 12);
            this.outputFolderLabel.Name = "outputFolderLabel";
            this.outputFolderLabel.Text = "Output Folder";
            // 
            // outputFolderTextBox
            // 
            this.outputFolderTextBox.Location = new System.Drawing.Point(110, 9);
            this.outputFolderTextBox.Name = "outputFolderTextBox";
            this.outputFolderTextBox.Size = new System.Drawing.Size(270, 20);
            // 
            // outputNameLabel
            // 
            this.outputNameLabel.AutoSize = true;
            this.outputNameLabel.Location = new System.Drawing.Point(6, 38);
            this.outputNameLabel.Name = "outputNameLabel";
            this.outputNameLabel.Text = "Output Name";
            // 
            // outputNameTextBox
            // 
            this.outputNameTextBox.Location = new System.Drawing.Point(110, 35);
            this.outputNameTextBox.Name = "outputNameTextBox";
            this.outputNameTextBox.Size = new System.Drawing.Size(270, 20);
            // 
            // cellSizeLabel
            // 
            this.cellSizeLabel.AutoSize = true;
            this.cellSizeLabel.Location = new System.Drawing.Point(6, 64);
            this.cellSizeLabel.Name = "cellSizeLabel";
            this.cellSizeLabel.Text = "Raster Cell Size";
            // 
            // cellSizeTextBox
            // 
            this.cellSizeTextBox.Location = new System.Drawing.Point(110, 61);
            this.cellSizeTextBox.Name = "cellSizeTextBox";
            this.cellSizeTextBox.Size = new System.Drawing.Size(100, 20);
            // 
            // scalingFactorLabel
            // 
            this.scalingFactorLabel.AutoSize = true;
            this.scalingFactorLabel.Location = new System.Drawing.Point(6, 90);
            this.scalingFactorLabel.Name = "scalingFactorLabel";
            this.scalingFactorLabel.Text = "Scaling Factor";
            // 
            // scalingFactorTextBox
            // 
            this.scalingFactorTextBox.Location = new System.Drawing.Point(110, 87);
            this.scalingFactorTextBox.Name = "scalingFactorTextBox";
            this.scalingFactorTextBox.Size = new System.Drawing.Size(100, 20);
            this.scalingFactorTextBox.Text = "1000000";
            // 
            // isoplethsLabel
            // 
            this.isoplethsLabel.AutoSize = true;
            this.isoplethsLabel.Location = new System.Drawing.Point(6, 116);
            this.isoplethsLabel.Name = "isoplethsLabel";
            this.isoplethsLabel.Text = "Isopleths (%)";
            // 
            // isoplethsTextBox
            // 
            this.isoplethsTextBox.Location = new System.Drawing.Point(110, 113);
            this.isoplethsTextBox.Name = "isoplethsTextBox";
            this.isoplethsTextBox.Size = new System.Drawing.Size(100, 20);
            this.isoplethsTextBox.Text = "50, 95";
            // 
            // linesCheckBox
            // 
            this.linesCheckBox.AutoSize = true;
            this.linesCheckBox.Checked = true;
            this.linesCheckBox.Location = new System.Drawing.Point(6, 145);
            this.linesCheckBox.Name = "linesCheckBox";
            this.linesCheckBox.Text = "Isopleth Lines";
            // 
            // polygonsCheckBox
            // 
            this.polygonsCheckBox.AutoSize = true;
            this.polygonsCheckBox.Checked = true;
            this.polygonsCheckBox.Location = new System.Drawing.Point(120, 145);
            this.polygonsCheckBox.Name = "polygonsCheckBox";
            this.polygonsCheckBox.Text = "Isopleth Polygons";
            // 
            // donutsCheckBox
            // 
            this.donutsCheckBox.AutoSize = true;
            this.donutsCheckBox.Checked = true;
            this.donutsCheckBox.Location = new System.Drawing.Point(250, 145);
            this.donutsCheckBox.Name = "donutsCheckBox";
            this.donutsCheckBox.Text = "Isopleth Donuts";
            // 
            // calculateButton
            // 
            this.calculateButton.Location = new System.Drawing.Point(333, 251);
            this.calculateButton.Name = "calculateButton";
            this.calculateButton.Size = new System.Drawing.Size(75, 23);
            this.calculateButton.Text = "Calculate";
            this.calculateButton.Click += new System.EventHandler(this.calculateButton_Click);
            // 
            // resultsTextBox
            // 
            this.resultsTextBox.Location = new System.Drawing.Point(12, 280);
            this.resultsTextBox.Multiline = true;
            this.resultsTextBox.Name = "resultsTextBox";
            this.resultsTextBox.ReadOnly = true;
            this.resultsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.resultsTextBox.Size = new System.Drawing.Size(396, 110);
            // 
            // KernelDensityEstimation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 402);
            this.Controls.Add(this.inputLayerLabel);
            this.Controls.Add(this.inputLayerComboBox);
            this.Controls.Add(this.settingsTabControl);
            this.Controls.Add(this.calculateButton);
            this.Controls.Add(this.resultsTextBox);
            this.Name = "KernelDensityEstimation";
            this.Text = "Kernel Density Estimation";
            this.outputTabPage.ResumeLayout(false);
            this.outputTabPage.PerformLayout();
            this.kernelGroupBox.ResumeLayout(false);
            this.kernelGroupBox.PerformLayout();
            this.bandwidthGroupBox.ResumeLayout(false);
            this.bandwidthGroupBox.PerformLayout();
            this.kernelSettingsTabPage.ResumeLayout(false);
            this.kernelSettingsTabPage.PerformLayout();
            this.settingsTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label inputLayerLabel;
        private System.Windows.Forms.ComboBox inputLayerComboBox;
        private System.Windows.Forms.TabControl settingsTabControl;
        private System.Windows.Forms.TabPage kernelSettingsTabPage;
        private System.Windows.Forms.GroupBox bandwidthGroupBox;
        private System.Windows.Forms.RadioButton hrefRadioButton;
        private System.Windows.Forms.RadioButton lscvRadioButton;
        private System.Windows.Forms.RadioButton bcvRadioButton;
        private System.Windows.Forms.RadioButton manualRadioButton;
        private System.Windows.Forms.TextBox manualBandwidthTextBox;
        private System.Windows.Forms.RadioButton proportionRadioButton;
        private System.Windows.Forms.TextBox proportionTextBox;
        private System.Windows.Forms.GroupBox kernelGroupBox;
        private System.Windows.Forms.RadioButton fixedKernelRadioButton;
        private System.Windows.Forms.RadioButton adaptiveKernelRadioButton;
        private System.Windows.Forms.CheckBox unitVarianceCheckBox;
        private System.Windows.Forms.TabPage outputTabPage;
        private System.Windows.Forms.Label outputFolderLabel;
        private System.Windows.Forms.TextBox outputFolderTextBox;
        private System.Windows.Forms.Label outputNameLabel;
        private System.Windows.Forms.TextBox outputNameTextBox;
        private System.Windows.Forms.Label cellSizeLabel;
        private System.Windows.Forms.TextBox cellSizeTextBox;
        private System.Windows.Forms.Label scalingFactorLabel;
        private System.Windows.Forms.TextBox scalingFactorTextBox;
        private System.Windows.Forms.Label isoplethsLabel;
        private System.Windows.Forms.TextBox isoplethsTextBox;
        private System.Windows.Forms.CheckBox linesCheckBox;
        private System.Windows.Forms.CheckBox polygonsCheckBox;
        private System.Windows.Forms.CheckBox donutsCheckBox;
        private System.Windows.Forms.Button calculateButton;
        private System.Windows.Forms.TextBox resultsTextBox;
    }
}
