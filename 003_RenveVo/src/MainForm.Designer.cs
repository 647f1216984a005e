namespace RenveVo
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.buttonFunctions = new System.Windows.Forms.Button();
            this.buttonData = new System.Windows.Forms.Button();
            this.buttonDTC = new System.Windows.Forms.Button();
            this.buttonFlash = new System.Windows.Forms.Button();
            this.buttonECUID = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelLocked = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelUpdate = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelNavigation.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelNavigation
            // 
            resources.ApplyResources(this.panelNavigation, "panelNavigation");
            this.panelNavigation.BackColor = System.Drawing.Color.Gainsboro;
            this.panelNavigation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelNavigation.Controls.Add(this.buttonSettings);
            this.panelNavigation.Controls.Add(this.buttonFunctions);
            this.panelNavigation.Controls.Add(this.buttonData);
            this.panelNavigation.Controls.Add(this.buttonDTC);
            this.panelNavigation.Controls.Add(this.buttonFlash);
            this.panelNavigation.Controls.Add(this.buttonECUID);
            this.panelNavigation.Name = "panelNavigation";
            // 
            // buttonSettings
            // 
            resources.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.UseVisualStyleBackColor = true;
            // 
            // buttonFunctions
            // 
            resources.ApplyResources(this.buttonFunctions, "buttonFunctions");
            this.buttonFunctions.Name = "buttonFunctions";
            this.buttonFunctions.UseVisualStyleBackColor = true;
            // 
            // buttonData
            // 
            resources.ApplyResources(this.buttonData, "buttonData");
            this.buttonData.Name = "buttonData";
            this.buttonData.UseVisualStyleBackColor = true;
            // 
            // buttonDTC
            // 
            resources.ApplyResources(this.buttonDTC, "buttonDTC");
            this.buttonDTC.Name = "buttonDTC";
            this.buttonDTC.UseVisualStyleBackColor = true;
            // 
            // buttonFlash
            // 
            resources.ApplyResources(this.buttonFlash, "buttonFlash");
            this.buttonFlash.Name = "buttonFlash";
            this.buttonFlash.UseVisualStyleBackColor = true;
            // 
            // buttonECUID
            // 
            resources.ApplyResources(this.buttonECUID, "buttonECUID");
            this.buttonECUID.Name = "buttonECUID";
            this.buttonECUID.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelLocked,
            this.toolStripStatusLabelUpdate,
            this.toolStripStatusLabelMessage,
            this.toolStripProgressBar1});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.SizingGrip = false;
            // 
            // toolStripStatusLabelLocked
            // 
            this.toolStripStatusLabelLocked.AutoToolTip = true;
            this.toolStripStatusLabelLocked.BackColor = System.Drawing.Color.Transparent;
            this.toolStripStatusLabelLocked.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelLocked.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripStatusLabelLocked, "toolStripStatusLabelLocked");
            this.toolStripStatusLabelLocked.Name = "toolStripStatusLabelLocked";
            // 
            // toolStripStatusLabelUpdate
            // 
            this.toolStripStatusLabelUpdate.AutoToolTip = true;
            this.toolStripStatusLabelUpdate.Name = "toolStripStatusLabelUpdate";
            resources.ApplyResources(this.toolStripStatusLabelUpdate, "toolStripStatusLabelUpdate");
            this.toolStripStatusLabelUpdate.Click += new System.EventHandler(this.toolStripStatusLabelUpdate_Click);
            // 
            // toolStripStatusLabelMessage
            // 
            resources.ApplyResources(this.toolStripStatusLabelMessage, "toolStripStatusLabelMessage");
            this.toolStripStatusLabelMessage.Name = "toolStripStatusLabelMessage";
            this.toolStripStatusLabelMessage.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.MarqueeAnimationSpeed = 20;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panelNavigation);
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            this.panelNavigation.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelNavigation;
        private System.Windows.Forms.Button buttonECUID;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.Button buttonFunctions;
        private System.Windows.Forms.Button buttonData;
        private System.Windows.Forms.Button buttonDTC;
        private System.Windows.Forms.Button buttonFlash;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelMessage;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLocked;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelUpdate;
    }
}
