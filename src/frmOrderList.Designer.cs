namespace elriria.ecommerce.pos2009.ralvitro
{
    partial class frmOrderList
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView grdMain;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Button btnOpenOrder;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem unprocessedWebOrdersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelledWebOrdersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allWebOrdersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn comment;
        private System.Windows.Forms.DataGridViewTextBoxColumn order_date;
        private System.Windows.Forms.DataGridViewTextBoxColumn CustomerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn sourcedomain;
        private SplitButton btnToggleProcessed;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem filterWebOrdersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideProcessedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem showAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem setWebOrderStatusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsProcessedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsUnprocessedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem setAsCancelledToolStripMenuItem;
        private System.Windows.Forms.Button btnPrintPackingList;
        private System.Windows.Forms.DataGridViewTextBoxColumn status;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grdMain = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.order_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CustomerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sourcedomain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.btnOpenOrder = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.unprocessedWebOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cancelledWebOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allWebOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.filterWebOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideProcessedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.showAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.setWebOrderStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsProcessedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsUnprocessedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.setAsCancelledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnToggleProcessed = new SplitButton();
            this.btnPrintPackingList = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdMain
            // 
            this.grdMain.AllowUserToAddRows = false;
            this.grdMain.AllowUserToDeleteRows = false;
            this.grdMain.AllowUserToResizeRows = false;
            this.grdMain.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdMain.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.comment,
            this.order_date,
            this.CustomerName,
            this.sourcedomain,
            this.status});
            this.grdMain.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdMain.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdMain.Location = new System.Drawing.Point(12, 63);
            this.grdMain.MultiSelect = false;
            this.grdMain.Name = "grdMain";
            this.grdMain.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.grdMain.RowHeadersVisible = false;
            this.grdMain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.grdMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdMain.ShowEditingIcon = false;
            this.grdMain.Size = new System.Drawing.Size(653, 232);
            this.grdMain.StandardTab = true;
            this.grdMain.TabIndex = 0;
            this.grdMain.Sorted += new System.EventHandler(this.grdMain_Sorted);
            this.grdMain.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdMain_CellDoubleClick);
            this.grdMain.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdMain_ColumnHeaderMouseClick);
            this.grdMain.ColumnSortModeChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.grdMain_ColumnSortModeChanged);
            this.grdMain.SelectionChanged += new System.EventHandler(this.grdMain_SelectionChanged);
            this.grdMain.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdMain_CellContentClick);
            // 
            // id
            // 
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // comment
            // 
            this.comment.HeaderText = "WebOrder #";
            this.comment.Name = "comment";
            this.comment.ReadOnly = true;
            // 
            // order_date
            // 
            this.order_date.HeaderText = "Order Date";
            this.order_date.Name = "order_date";
            this.order_date.ReadOnly = true;
            // 
            // CustomerName
            // 
            this.CustomerName.HeaderText = "Customer Name";
            this.CustomerName.Name = "CustomerName";
            this.CustomerName.ReadOnly = true;
            // 
            // sourcedomain
            // 
            this.sourcedomain.HeaderText = "Source Domain";
            this.sourcedomain.Name = "sourcedomain";
            this.sourcedomain.ReadOnly = true;
            // 
            // status
            // 
            this.status.HeaderText = "Status";
            this.status.Name = "status";
            this.status.ReadOnly = true;
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(9, 31);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(106, 13);
            this.lblSearch.TabIndex = 1;
            this.lblSearch.Text = "Search WebOrder #:";
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(121, 31);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(544, 20);
            this.txtSearch.TabIndex = 2;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyUp);
            this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearch_KeyPress);
            // 
            // btnOpenOrder
            // 
            this.btnOpenOrder.Location = new System.Drawing.Point(509, 301);
            this.btnOpenOrder.Name = "btnOpenOrder";
            this.btnOpenOrder.Size = new System.Drawing.Size(75, 31);
            this.btnOpenOrder.TabIndex = 3;
            this.btnOpenOrder.Text = "Open";
            this.btnOpenOrder.UseVisualStyleBackColor = true;
            this.btnOpenOrder.Click += new System.EventHandler(this.btnOpenOrder_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(590, 301);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 31);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.mnuView,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(677, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unprocessedWebOrdersToolStripMenuItem,
            this.toolStripMenuItem1,
            this.cancelledWebOrdersToolStripMenuItem,
            this.allWebOrdersToolStripMenuItem});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(41, 20);
            this.mnuView.Text = "View";
            // 
            // unprocessedWebOrdersToolStripMenuItem
            // 
            this.unprocessedWebOrdersToolStripMenuItem.Name = "unprocessedWebOrdersToolStripMenuItem";
            this.unprocessedWebOrdersToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.unprocessedWebOrdersToolStripMenuItem.Tag = "0";
            this.unprocessedWebOrdersToolStripMenuItem.Text = "Unprocessed WebOrders";
            this.unprocessedWebOrdersToolStripMenuItem.Click += new System.EventHandler(this.mnuFilterWebOrders);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(202, 6);
            // 
            // cancelledWebOrdersToolStripMenuItem
            // 
            this.cancelledWebOrdersToolStripMenuItem.Name = "cancelledWebOrdersToolStripMenuItem";
            this.cancelledWebOrdersToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.cancelledWebOrdersToolStripMenuItem.Tag = "2";
            this.cancelledWebOrdersToolStripMenuItem.Text = "Cancelled WebOrders";
            this.cancelledWebOrdersToolStripMenuItem.Click += new System.EventHandler(this.mnuFilterWebOrders);
            // 
            // allWebOrdersToolStripMenuItem
            // 
            this.allWebOrdersToolStripMenuItem.Name = "allWebOrdersToolStripMenuItem";
            this.allWebOrdersToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.allWebOrdersToolStripMenuItem.Tag = "9";
            this.allWebOrdersToolStripMenuItem.Text = "All WebOrders";
            this.allWebOrdersToolStripMenuItem.Click += new System.EventHandler(this.mnuFilterWebOrders);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterWebOrdersToolStripMenuItem,
            this.toolStripMenuItem3,
            this.setWebOrderStatusToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(189, 54);
            // 
            // filterWebOrdersToolStripMenuItem
            // 
            this.filterWebOrdersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideProcessedToolStripMenuItem,
            this.toolStripMenuItem2,
            this.showAllToolStripMenuItem});
            this.filterWebOrdersToolStripMenuItem.Name = "filterWebOrdersToolStripMenuItem";
            this.filterWebOrdersToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.filterWebOrdersToolStripMenuItem.Text = "Filter WebOrders";
            // 
            // hideProcessedToolStripMenuItem
            // 
            this.hideProcessedToolStripMenuItem.Name = "hideProcessedToolStripMenuItem";
            this.hideProcessedToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.hideProcessedToolStripMenuItem.Tag = "0";
            this.hideProcessedToolStripMenuItem.Text = "Hide Processed";
            this.hideProcessedToolStripMenuItem.Click += new System.EventHandler(this.mnuFilterWebOrders);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(155, 6);
            // 
            // showAllToolStripMenuItem
            // 
            this.showAllToolStripMenuItem.Name = "showAllToolStripMenuItem";
            this.showAllToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.showAllToolStripMenuItem.Tag = "9";
            this.showAllToolStripMenuItem.Text = "Show All";
            this.showAllToolStripMenuItem.Click += new System.EventHandler(this.mnuFilterWebOrders);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(185, 6);
            // 
            // setWebOrderStatusToolStripMenuItem
            // 
            this.setWebOrderStatusToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setAsProcessedToolStripMenuItem,
            this.setAsUnprocessedToolStripMenuItem,
            this.toolStripMenuItem4,
            this.setAsCancelledToolStripMenuItem});
            this.setWebOrderStatusToolStripMenuItem.Name = "setWebOrderStatusToolStripMenuItem";
            this.setWebOrderStatusToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.setWebOrderStatusToolStripMenuItem.Text = "Set WebOrder Status";
            this.setWebOrderStatusToolStripMenuItem.Click += new System.EventHandler(this.setWebOrderStatusToolStripMenuItem_Click);
            // 
            // setAsProcessedToolStripMenuItem
            // 
            this.setAsProcessedToolStripMenuItem.Name = "setAsProcessedToolStripMenuItem";
            this.setAsProcessedToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.setAsProcessedToolStripMenuItem.Tag = "1";
            this.setAsProcessedToolStripMenuItem.Text = "Set as Processed";
            this.setAsProcessedToolStripMenuItem.Click += new System.EventHandler(this.mnuSetWebOrderStatus);
            // 
            // setAsUnprocessedToolStripMenuItem
            // 
            this.setAsUnprocessedToolStripMenuItem.Name = "setAsUnprocessedToolStripMenuItem";
            this.setAsUnprocessedToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.setAsUnprocessedToolStripMenuItem.Tag = "0";
            this.setAsUnprocessedToolStripMenuItem.Text = "Set as Unprocessed";
            this.setAsUnprocessedToolStripMenuItem.Click += new System.EventHandler(this.mnuSetWebOrderStatus);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(177, 6);
            // 
            // setAsCancelledToolStripMenuItem
            // 
            this.setAsCancelledToolStripMenuItem.Name = "setAsCancelledToolStripMenuItem";
            this.setAsCancelledToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.setAsCancelledToolStripMenuItem.Tag = "2";
            this.setAsCancelledToolStripMenuItem.Text = "Set as Cancelled";
            this.setAsCancelledToolStripMenuItem.Click += new System.EventHandler(this.mnuSetWebOrderStatus);
            // 
            // btnToggleProcessed
            // 
            this.btnToggleProcessed.ClickedImage = "Clicked";
            this.btnToggleProcessed.ContextMenuStrip = this.contextMenuStrip1;
            this.btnToggleProcessed.DisabledImage = "Disabled";
            this.btnToggleProcessed.FocusedImage = "Focused";
            this.btnToggleProcessed.HoverImage = "Hover";
            this.btnToggleProcessed.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnToggleProcessed.ImageKey = "Normal";
            this.btnToggleProcessed.Location = new System.Drawing.Point(12, 301);
            this.btnToggleProcessed.Name = "btnToggleProcessed";
            this.btnToggleProcessed.NormalImage = "Normal";
            this.btnToggleProcessed.Size = new System.Drawing.Size(71, 31);
            this.btnToggleProcessed.TabIndex = 6;
            this.btnToggleProcessed.Tag = "0";
            this.btnToggleProcessed.Text = "Options";
            this.btnToggleProcessed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnToggleProcessed.UseVisualStyleBackColor = true;
            this.btnToggleProcessed.Click += new System.EventHandler(this.btnToggleProcessed_Click);
            this.btnToggleProcessed.ButtonClick += new System.EventHandler(this.btnToggleProcessed_ButtonClick);
            // 
            // btnPrintPackingList
            // 
            this.btnPrintPackingList.Location = new System.Drawing.Point(89, 301);
            this.btnPrintPackingList.Name = "btnPrintPackingList";
            this.btnPrintPackingList.Size = new System.Drawing.Size(100, 31);
            this.btnPrintPackingList.TabIndex = 7;
            this.btnPrintPackingList.Text = "Packing List...";
            this.btnPrintPackingList.UseVisualStyleBackColor = true;
            this.btnPrintPackingList.Click += new System.EventHandler(this.btnPrintPackingList_Click);
            // 
            // frmOrderList
            // 
            this.ClientSize = new System.Drawing.Size(677, 342);
            this.Controls.Add(this.btnPrintPackingList);
            this.Controls.Add(this.btnToggleProcessed);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOpenOrder);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.grdMain);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmOrderList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ElriRia Get Web Orders - BETA";
            this.Load += new System.EventHandler(this.frmOrderList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
