/*
 * Shows a fixed-size window holding one read-only, multiline text box with a vertical scroll bar,
 * filled with the program's description, credits, citation, license and disclaimer.
 * InitializeComponent builds and places the text box, and the constructor then sets its text, so
 * the text box must exist before the constructor's assignment runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace HRT2
{
    /// <summary>
    /// A plain window whose only content is the text box; it holds no state apart from its
    /// controls.
    /// </summary>
    public class AboutHRT2 : Form
    {
        /// <summary>
        /// Designer component container; Dispose releases it only when it has been created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox aboutInfo;

        /// <summary>
        /// Frees the container only on an explicit dispose, not during finalization, and then lets
        /// the base form release its own controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// SuspendLayout and ResumeLayout batch the property changes so layout runs once. The 716
        /// by 284 box at (12, 12) leaves a 12-pixel margin on every side of the 740 by 308 client
        /// area, because 12 + 716 + 12 = 740 and 12 + 284 + 12 = 308.
        /// </summary>
        private void InitializeComponent()
        {
            this.aboutInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // aboutInfo
            // 
            this.aboutInfo.Location = new System.Drawing.Point(12, 12);
            this.aboutInfo.Multiline = true;
            this.aboutInfo.Name = "aboutInfo";
            this.aboutInfo.ReadOnly = true;
            this.aboutInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.aboutInfo.Size = new System.Drawing.Size(716, 284);
            this.aboutInfo.TabIndex = 0;
            this.aboutInfo.TextChanged += new System.EventHandler(this.aboutInfo_TextChanged);
            // 
            // AboutHRT2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(740, 308);
            this.Controls.Add(this.aboutInfo);
            this.Name = "AboutHRT2";
            this.Text = "About Home Range Tools 2.0";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// InitializeComponent must run first because it creates aboutInfo; setting the text before
        /// that call would dereference a null field.
        /// </summary>
        public AboutHRT2()
        {
            InitializeComponent();

            // Line breaks are written as \r\n because a multiline Windows text box breaks lines
            // only on carriage return plus line feed.
            aboutInfo.Text = "HRT: Home Range Tools for ArcGIS® 10.x\r\nVersion 2.0.20\r\nCompiled July 11 2015\r\nAvailable from http://tools.example/hre/\r\n\r\nDeveloped by:\r\n\r\nAlex M. Doe1, Brian T. Roe2,3, Colin Vance3, Dana K. Holt4, and Evan J. Moss1.\r\n\r\n1Example Wildlife Agency, Boreal Ecology Unit, Sampleton\r\n\r\n2Example Land Agency, Grassland Lab, Demoville\r\n\r\n3Zoology Faculty, Example College, Testburg\r\n\r\n4Example Land Agency, Coastal Station, Mocktown\r\n\r\nThe Home Range Tools (HRT) software is an ArcGIS® version of the Home Range Extension (HRE) for ArcView GIS®. The HRT extends ArcGIS® to analyze home ranges of animals. The program has been written for novice GIS users who already understand basic wildlife telemetry issues and who are familiar with the concepts of “home range” and “utilization distributions”. An important feature of the HRT is the “Display Travel” tool that follows an animal’s path as it moves from point to point. Point data can be used to calculate average distance moved between fixes, average elapsed time between fixes, speed of movement, total distance moved in a given period, or home range polygons. The HRT includes 2 home range analysis models: minimum convex polygons (MCPs) and kernel methods. Because different computer software programs may produce large differences in home range estimates based on these models, the HRT includes most of the options offered in earlier programs for calculation of estimators and values input for various parameters. There are several different ways to automatically generate %MCPs in the HRT. The HRT includes both fixed and adaptive kernel methods. Smoothing parameters (bandwidth) may be based on standardized or non-standardized data, and may be input directly by the user or estimated by Least Squares Cross Validation (LSCV). Both Schoener's autocorrelation index and the Swihart and Slade index are calculated in conjunction with kernel analyses. The HRT for ArcGIS® provides batch processing of kernel analyses for multiple animals.\r\n\r\nPlease cite as:\r\n\r\nDoe, A.M., B.T. Roe, C. Vance, D.K. Holt, and E.J. Moss. 2015. HRT: Home Range Tools for ArcGIS 10. Example Wildlife Agency, Boreal Ecology Unit, Sampleton.\r\n\r\nPlease send any questions concerning use of this software to Dr. A.M. Doe; mailto:hrt.support@toolsupport.example\r\n\r\nLICENSE AND DISTRIBUTION\r\nThis software is copyrighted and is the intellectual property of the authors. You (users) are granted license to use, install and freely distribute this software without limit. You are expressly forbidden to sell this product or in any way attempt to make a profit by distributing it (this includes distributing it on a website that sells advertising space).\r\n\r\nDISCLAIMER\r\nInstalling and using the HRT for ArcGIS® 10.x signifies understanding that:\r\n- No technical support is offered for this product.\r\n- The HRT for ArcGIS® 10.x is provided AS-IS, without warranty of any kind.\r\n- YOU (Users) are responsible for ensuring that the output of these tools is accurate, relevant, consistent, and otherwise error-free.\r\n- The authors assume no responsibility or liability for any data loss, damages, loss of profits, or any other kind of loss or suffering you may experience as a result of using or misusing this software.\r\n- The authors do not warrant that this software is bug free.";
        }

        private void aboutInfo_TextChanged(object sender, EventArgs e)
        {

        }
    }
}
