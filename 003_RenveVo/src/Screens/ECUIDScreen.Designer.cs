namespace RenveVo.Screens
{
    partial class ECUIDScreen
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelContent;
        private QuatazaTabControl quatazaTabControlContent;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPageEngECUID;
        private System.Windows.Forms.DataGridView dataGridViewID;
        private System.Windows.Forms.Button buttonSave_ECUID;
        private System.Windows.Forms.DataGridView dataGridViewEngID;
        private System.Windows.Forms.DomainUpDown domainUpDownRecNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn EngItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn EngItemValue;
        private System.Windows.Forms.Button buttonSave_eng;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonRefresh_eng;
        private System.Windows.Forms.DataGridViewTextBoxColumn Item;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemValue;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Button buttonPrint_eng;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ImageList imageList1;
        private GarriTec.TabControlImageList tabControlImageList1;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECUIDScreen));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.tabControlImageList1 = new GarriTec.TabControlImageList(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelContent = new System.Windows.Forms.Panel();
            this.quatazaTabControlContent = new RenveVo.QuatazaTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonSave_ECUID = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.dataGridViewID = new System.Windows.Forms.DataGridView();
            this.Item = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageEngECUID = new System.Windows.Forms.TabPage();
            this.buttonPrint_eng = new System.Windows.Forms.Button();
            this.buttonRefresh_eng = new System.Windows.Forms.Button();
            this.buttonSave_eng = new System.Windows.Forms.Button();
            this.dataGridViewEngID = new System.Windows.Forms.DataGridView();
            this.EngItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EngItemValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.domainUpDownRecNum = new System.Windows.Forms.DomainUpDown();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panelContent.SuspendLayout();
            this.quatazaTabControlContent.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewID)).BeginInit();
            this.tabPageEngECUID.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEngID)).BeginInit();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlImageList1
            // 
            this.tabControlImageList1.ImageList = this.imageList1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "object-locked.png");
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.quatazaTabControlContent);
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Font = new System.Drawing.Font("Liberation Sans Narrow", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.panelContent.Location = new System.Drawing.Point(0, 43);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(884, 556);
            this.panelContent.TabIndex = 3;
            // 
            // quatazaTabControlContent
            // 
            this.quatazaTabControlContent.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.quatazaTabControlContent.Controls.Add(this.tabPage1);
            this.quatazaTabControlContent.Controls.Add(this.tabPageEngECUID);
            this.quatazaTabControlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.quatazaTabControlContent.Font = new System.Drawing.Font("Liberation Sans Narrow", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.quatazaTabControlContent.HotTrack = true;
            this.quatazaTabControlContent.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.quatazaTabControlContent.ImageList = this.imageList1;
            this.quatazaTabControlContent.Location = new System.Drawing.Point(0, 0);
            this.quatazaTabControlContent.Name = "quatazaTabControlContent";
            this.quatazaTabControlContent.Overlap = 16;
            this.quatazaTabControlContent.Padding = new System.Drawing.Point(35, 5);
            this.quatazaTabControlContent.Radius = 16;
            this.quatazaTabControlContent.SelectedIndex = 0;
            this.quatazaTabControlContent.Size = new System.Drawing.Size(884, 556);
            this.quatazaTabControlContent.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage1.BackgroundImage")));
            this.tabPage1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPage1.Controls.Add(this.flowLayoutPanel1);
            this.tabPage1.Controls.Add(this.dataGridViewID);
            this.tabPage1.Font = new System.Drawing.Font("Liberation Sans Narrow", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(884, 526);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "ECU ID";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.buttonPrint);
            this.flowLayoutPanel1.Controls.Add(this.buttonSave_ECUID);
            this.flowLayoutPanel1.Controls.Add(this.buttonRefresh);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 468);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(873, 53);
            this.flowLayoutPanel1.TabIndex = 6;
            // 
            // buttonPrint
            // 
            this.buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrint.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonPrint.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrint.Image")));
            this.buttonPrint.Location = new System.Drawing.Point(729, 3);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(141, 47);
            this.buttonPrint.TabIndex = 5;
            this.buttonPrint.Text = "Print";
            this.buttonPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonSave_ECUID
            // 
            this.buttonSave_ECUID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave_ECUID.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonSave_ECUID.Image = ((System.Drawing.Image)(resources.GetObject("buttonSave_ECUID.Image")));
            this.buttonSave_ECUID.Location = new System.Drawing.Point(582, 3);
            this.buttonSave_ECUID.Name = "buttonSave_ECUID";
            this.buttonSave_ECUID.Size = new System.Drawing.Size(141, 47);
            this.buttonSave_ECUID.TabIndex = 1;
            this.buttonSave_ECUID.Text = "Save To File";
            this.buttonSave_ECUID.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonSave_ECUID.UseVisualStyleBackColor = true;
            this.buttonSave_ECUID.Click += new System.EventHandler(this.buttonSave_ECUID_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.Location = new System.Drawing.Point(435, 3);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(141, 47);
            this.buttonRefresh.TabIndex = 4;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // dataGridViewID
            // 
            this.dataGridViewID.AllowUserToAddRows = false;
            this.dataGridViewID.AllowUserToDeleteRows = false;
            this.dataGridViewID.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            this.dataGridViewID.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewID.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewID.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridViewID.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridViewID.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewID.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Item,
            this.ItemValue});
            this.dataGridViewID.Location = new System.Drawing.Point(6, 3);
            this.dataGridViewID.MultiSelect = false;
            this.dataGridViewID.Name = "dataGridViewID";
            this.dataGridViewID.ReadOnly = true;
            this.dataGridViewID.RowHeadersVisible = false;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Liberation Sans Narrow", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Yellow;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewID.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewID.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Liberation Sans Narrow", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.dataGridViewID.RowTemplate.Height = 32;
            this.dataGridViewID.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewID.Size = new System.Drawing.Size(873, 462);
            this.dataGridViewID.TabIndex = 0;
            this.dataGridViewID.SelectionChanged += new System.EventHandler(this.dataGridViewID_SelectionChanged);
            // 
            // Item
            // 
            this.Item.HeaderText = "Item";
            this.Item.Name = "Item";
            this.Item.ReadOnly = true;
            this.Item.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Item.ToolTipText = "ECU Identification Item";
            this.Item.Width = 250;
            // 
            // ItemValue
            // 
            this.ItemValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ItemValue.HeaderText = "Item Value";
            this.ItemValue.Name = "ItemValue";
            this.ItemValue.ReadOnly = true;
            this.ItemValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ItemValue.ToolTipText = "Item Value";
            // 
            // tabPageEngECUID
            // 
            this.tabPageEngECUID.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageEngECUID.BackgroundImage")));
            this.tabPageEngECUID.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tabPageEngECUID.Controls.Add(this.buttonPrint_eng);
            this.tabPageEngECUID.Controls.Add(this.buttonRefresh_eng);
            this.tabPageEngECUID.Controls.Add(this.buttonSave_eng);
            this.tabPageEngECUID.Controls.Add(this.dataGridViewEngID);
            this.tabPageEngECUID.Controls.Add(this.domainUpDownRecNum);
            this.tabPageEngECUID.Font = new System.Drawing.Font("Liberation Sans Narrow", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.tabPageEngECUID.ImageIndex = 0;
            this.tabPageEngECUID.Location = new System.Drawing.Point(0, 0);
            this.tabPageEngECUID.Name = "tabPageEngECUID";
            this.tabPageEngECUID.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEngECUID.Size = new System.Drawing.Size(884, 526);
            this.tabPageEngECUID.TabIndex = 1;
            this.tabPageEngECUID.Text = "Engineering Display";
            this.tabPageEngECUID.UseVisualStyleBackColor = true;
            // 
            // buttonPrint_eng
            // 
            this.buttonPrint_eng.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrint_eng.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonPrint_eng.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrint_eng.Image")));
            this.buttonPrint_eng.Location = new System.Drawing.Point(735, 471);
            this.buttonPrint_eng.Name = "buttonPrint_eng";
            this.buttonPrint_eng.Size = new System.Drawing.Size(141, 47);
            this.buttonPrint_eng.TabIndex = 6;
            this.buttonPrint_eng.Text = "Print";
            this.buttonPrint_eng.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonPrint_eng.UseVisualStyleBackColor = true;
            this.buttonPrint_eng.Click += new System.EventHandler(this.buttonPrint_eng_Click);
            // 
            // buttonRefresh_eng
            // 
            this.buttonRefresh_eng.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh_eng.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonRefresh_eng.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh_eng.Image")));
            this.buttonRefresh_eng.Location = new System.Drawing.Point(441, 471);
            this.buttonRefresh_eng.Name = "buttonRefresh_eng";
            this.buttonRefresh_eng.Size = new System.Drawing.Size(141, 47);
            this.buttonRefresh_eng.TabIndex = 5;
            this.buttonRefresh_eng.Text = "Refresh";
            this.buttonRefresh_eng.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh_eng.UseVisualStyleBackColor = true;
            this.buttonRefresh_eng.Click += new System.EventHandler(this.buttonRefresh_eng_Click);
            // 
            // buttonSave_eng
            // 
            this.buttonSave_eng.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave_eng.BackColor = System.Drawing.Color.Transparent;
            this.buttonSave_eng.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonSave_eng.Image = ((System.Drawing.Image)(resources.GetObject("buttonSave_eng.Image")));
            this.buttonSave_eng.Location = new System.Drawing.Point(588, 471);
            this.buttonSave_eng.Name = "buttonSave_eng";
            this.buttonSave_eng.Size = new System.Drawing.Size(141, 47);
            this.buttonSave_eng.TabIndex = 3;
            this.buttonSave_eng.Text = "Save To File";
            this.buttonSave_eng.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonSave_eng.UseVisualStyleBackColor = false;
            this.buttonSave_eng.Click += new System.EventHandler(this.buttonSave_eng_Click);
            // 
            // dataGridViewEngID
            // 
            this.dataGridViewEngID.AllowUserToAddRows = false;
            this.dataGridViewEngID.AllowUserToDeleteRows = false;
            this.dataGridViewEngID.AllowUserToOrderColumns = true;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.dataGridViewEngID.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewEngID.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewEngID.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridViewEngID.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewEngID.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EngItem,
            this.EngItemValue});
            this.dataGridViewEngID.Location = new System.Drawing.Point(6, 3);
            this.dataGridViewEngID.MultiSelect = false;
            this.dataGridViewEngID.Name = "dataGridViewEngID";
            this.dataGridViewEngID.ReadOnly = true;
            this.dataGridViewEngID.RowHeadersVisible = false;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Liberation Sans Narrow", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Yellow;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewEngID.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewEngID.RowTemplate.Height = 32;
            this.dataGridViewEngID.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewEngID.Size = new System.Drawing.Size(873, 462);
            this.dataGridViewEngID.TabIndex = 2;
            this.dataGridViewEngID.SelectionChanged += new System.EventHandler(this.dataGridViewEngID_SelectionChanged);
            // 
            // EngItem
            // 
            this.EngItem.HeaderText = "Item";
            this.EngItem.Name = "EngItem";
            this.EngItem.ReadOnly = true;
            this.EngItem.ToolTipText = "ECU Identification Item";
            this.EngItem.Width = 250;
            // 
            // EngItemValue
            // 
            this.EngItemValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.EngItemValue.HeaderText = "Item Value";
            this.EngItemValue.Name = "EngItemValue";
            this.EngItemValue.ReadOnly = true;
            this.EngItemValue.ToolTipText = "Item Value";
            // 
            // domainUpDownRecNum
            // 
            this.domainUpDownRecNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.domainUpDownRecNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.domainUpDownRecNum.Items.Add("Record #1");
            this.domainUpDownRecNum.Items.Add("Record #2");
            this.domainUpDownRecNum.Items.Add("Record #3");
            this.domainUpDownRecNum.Items.Add("Record #4");
            this.domainUpDownRecNum.Items.Add("Record #5");
            this.domainUpDownRecNum.Items.Add("Record #6");
            this.domainUpDownRecNum.Items.Add("Record #7");
            this.domainUpDownRecNum.Items.Add("Record #8");
            this.domainUpDownRecNum.Items.Add("Record #9");
            this.domainUpDownRecNum.Items.Add("Record #10");
            this.domainUpDownRecNum.Items.Add("Record #11");
            this.domainUpDownRecNum.Items.Add("Record #12");
            this.domainUpDownRecNum.Items.Add("Record #13");
            this.domainUpDownRecNum.Items.Add("Record #14");
            this.domainUpDownRecNum.Items.Add("Record #15");
            this.domainUpDownRecNum.Items.Add("Record #16");
            this.domainUpDownRecNum.Items.Add("Record #17");
            this.domainUpDownRecNum.Items.Add("Record #18");
            this.domainUpDownRecNum.Items.Add("Record #19");
            this.domainUpDownRecNum.Items.Add("Record #20");
            this.domainUpDownRecNum.Location = new System.Drawing.Point(6, 478);
            this.domainUpDownRecNum.Name = "domainUpDownRecNum";
            this.domainUpDownRecNum.Size = new System.Drawing.Size(147, 31);
            this.domainUpDownRecNum.TabIndex = 1;
            this.domainUpDownRecNum.SelectedItemChanged += new System.EventHandler(this.domainUpDownRecNum_SelectedItemChanged);
            this.domainUpDownRecNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.domainUpDownRecNum_KeyPress);
            this.domainUpDownRecNum.Validating += new System.ComponentModel.CancelEventHandler(this.domainUpDownRecNum_Validating);
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.Gainsboro;
            this.panelTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTitle.Controls.Add(this.label1);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(884, 43);
            this.panelTitle.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Motorwerk", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(233, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(416, 36);
            this.label1.TabIndex = 3;
            this.label1.Text = "ECU Identification";
            // 
            // ECUIDScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 599);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelTitle);
            this.Name = "ECUIDScreen";
            this.Text = "ECUIDScreen";
            this.Load += new System.EventHandler(this.ECUIDScreen_Load);
            this.panelContent.ResumeLayout(false);
            this.quatazaTabControlContent.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewID)).EndInit();
            this.tabPageEngECUID.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEngID)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
