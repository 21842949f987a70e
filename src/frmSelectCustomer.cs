/*
 * Shows a web order's billing and shipping addresses beside a grid of possible matching customers,
 * as a modal dialog. The caller fills the grid through getCustomerGrid and the address boxes
 * through setCustomerAddress, then calls getMatchingCustomer. That call returns OK for a chosen
 * grid row or Yes for creating a new customer. When the form is shown, it grows the rows to fit
 * wrapped addresses and enables the OK button only if the grid has rows.
 */
namespace elriria.ecommerce.pos2009.ralvitro
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmSelectCustomer : Form
    {
        public SqlConnection connection;
        private Button btnCreateNewCustomer;

        private Button btnUseSelectedCustomer;

        private IContainer components = null;
        private DataGridViewTextBoxColumn CustomerName;
        private DataGridViewTextBoxColumn AccountNumber;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private DataGridViewTextBoxColumn CustomerAddress;
        private DataGridView grdCustomers;
        private Label label1;
        private Label label2;
        private Panel panel1;
        private RichTextBox txtShippingAddress;
        private RichTextBox txtBillingAddress;

        public frmSelectCustomer()
        {
            this.InitializeComponent();
        }

        private void bindingSource1_CurrentChanged(object sender, EventArgs e)
        {
        }

        private void btnUseSelectedCustomer_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the live grid, not a copy. Rows must be added before getMatchingCustomer,
        /// because the Shown handler counts them once.
        /// </summary>
        public DataGridView getCustomerGrid()
        {
            return this.grdCustomers;
        }

        /// <summary>
        /// Blocks until the form closes. It returns OK from the use button or a double-click, Yes
        /// from the create button, and Cancel if the window is simply closed.
        /// </summary>
        public DialogResult getMatchingCustomer()
        {
            return this.ShowDialog();
        }

        private void grdCustomers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void grdCustomers_CellContentClick_1(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Acts like the use button. Setting DialogResult closes the modal form, and the Enabled
        /// check stops an empty grid from returning OK.
        /// </summary>
        private void grdCustomers_DoubleClick(object sender, EventArgs e)
        {
            if (this.btnUseSelectedCustomer.Enabled)
            {
                base.DialogResult = this.btnUseSelectedCustomer.DialogResult;
            }
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style3 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.btnUseSelectedCustomer = new Button();
            this.groupBox1 = new GroupBox();
            this.btnCreateNewCustomer = new Button();
            this.txtShippingAddress = new RichTextBox();
            this.txtBillingAddress = new RichTextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.groupBox2 = new GroupBox();
            this.grdCustomers = new DataGridView();
            this.CustomerName = new DataGridViewTextBoxColumn();
            this.CustomerAddress = new DataGridViewTextBoxColumn();
            this.AccountNumber = new DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)this.grdCustomers).BeginInit();
            base.SuspendLayout();
            this.panel1.Controls.Add(this.btnUseSelectedCustomer);
            this.panel1.Location = new Point(10, 535);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(483, 44);
            this.panel1.TabIndex = 0;
            this.btnUseSelectedCustomer.DialogResult = DialogResult.OK;
            this.btnUseSelectedCustomer.Enabled = false;
            this.btnUseSelectedCustomer.Location = new Point(326, 1);
            this.btnUseSelectedCustomer.Name = "btnUseSelectedCustomer";
            this.btnUseSelectedCustomer.Size = new Size(148, 40);
            this.btnUseSelectedCustomer.TabIndex = 0;
            this.btnUseSelectedCustomer.Text = "Use Selected Customer";
            this.btnUseSelectedCustomer.UseVisualStyleBackColor = true;
            this.btnUseSelectedCustomer.Click += new EventHandler(this.btnUseSelectedCustomer_Click);
            this.groupBox1.Controls.Add(this.btnCreateNewCustomer);
            this.groupBox1.Controls.Add(this.txtShippingAddress);
            this.groupBox1.Controls.Add(this.txtBillingAddress);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(480, 177);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "WebOrder Customer Details";
            this.btnCreateNewCustomer.DialogResult = DialogResult.Yes;
            this.btnCreateNewCustomer.Location = new Point(326, 75);
            this.btnCreateNewCustomer.Name = "btnCreateNewCustomer";
            this.btnCreateNewCustomer.Size = new Size(148, 34);
            this.btnCreateNewCustomer.TabIndex = 4;
            this.btnCreateNewCustomer.Text = "Create as New Customer";
            this.btnCreateNewCustomer.UseVisualStyleBackColor = true;
            this.txtShippingAddress.BackColor = SystemColors.Control;
            this.txtShippingAddress.BorderStyle = BorderStyle.None;
            this.txtShippingAddress.Location = new Point(178, 34);
            this.txtShippingAddress.Name = "txtShippingAddress";
            this.txtShippingAddress.ReadOnly = true;
            this.txtShippingAddress.ScrollBars = RichTextBoxScrollBars.None;
            this.txtShippingAddress.Size = new Size(151, 137);
            this.txtShippingAddress.TabIndex = 3;
            this.txtShippingAddress.Text = "John Doe,\n1 Sample Street,\nSampletown,\nSample County,\nIreland\n\njohn.doe@mail.example";
            this.txtBillingAddress.BackColor = SystemColors.Control;
            this.txtBillingAddress.BorderStyle = BorderStyle.None;
            this.txtBillingAddress.Location = new Point(18, 35);
            this.txtBillingAddress.Name = "txtBillingAddress";
            this.txtBillingAddress.ReadOnly = true;
            this.txtBillingAddress.ScrollBars = RichTextBoxScrollBars.None;
            this.txtBillingAddress.Size = new Size(154, 136);
            this.txtBillingAddress.TabIndex = 2;
            this.txtBillingAddress.Text = "John Doe,\n1 Sample Street,\nSampletown,\nSample County,\nIreland\n\njohn.doe@mail.example";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label2.Location = new Point(166, 18);
            this.label2.Name = "label2";
            this.label2.Size = new Size(55, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Ship To:";
            this.label2.Click += new EventHandler(this.label2_Click);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(6, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(47, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bill To:";
            this.groupBox2.Controls.Add(this.grdCustomers);
            this.groupBox2.Location = new Point(7, 224);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(483, 306);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Possible Matches for this Customer:";
            this.grdCustomers.AllowUserToAddRows = false;
            this.grdCustomers.AllowUserToDeleteRows = false;
            this.grdCustomers.AllowUserToResizeRows = false;
            this.grdCustomers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grdCustomers.BackgroundColor = SystemColors.Window;
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style.BackColor = SystemColors.Control;
            style.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.grdCustomers.ColumnHeadersDefaultCellStyle = style;
            this.grdCustomers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdCustomers.Columns.AddRange(new DataGridViewColumn[] { this.CustomerName, this.CustomerAddress, this.AccountNumber });
            this.grdCustomers.Cursor = Cursors.Default;
            style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style2.BackColor = SystemColors.Window;
            style2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style2.ForeColor = SystemColors.ControlText;
            style2.SelectionBackColor = SystemColors.Highlight;
            style2.SelectionForeColor = SystemColors.HighlightText;
            style2.WrapMode = DataGridViewTriState.False;
            this.grdCustomers.DefaultCellStyle = style2;
            this.grdCustomers.Dock = DockStyle.Fill;
            this.grdCustomers.Location = new Point(3, 16);
            this.grdCustomers.MultiSelect = false;
            this.grdCustomers.Name = "grdCustomers";
            this.grdCustomers.ReadOnly = true;
            style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style3.BackColor = SystemColors.Control;
            style3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style3.ForeColor = SystemColors.WindowText;
            style3.SelectionBackColor = SystemColors.Highlight;
            style3.SelectionForeColor = SystemColors.HighlightText;
            style3.WrapMode = DataGridViewTriState.True;
            this.grdCustomers.RowHeadersDefaultCellStyle = style3;
            this.grdCustomers.RowHeadersVisible = false;
            this.grdCustomers.ScrollBars = ScrollBars.Vertical;
            this.grdCustomers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdCustomers.ShowEditingIcon = false;
            this.grdCustomers.Size = new Size(477, 287);
            this.grdCustomers.StandardTab = true;
            this.grdCustomers.TabIndex = 2;
            this.grdCustomers.DoubleClick += new EventHandler(this.grdCustomers_DoubleClick);
            this.grdCustomers.CellContentClick += new DataGridViewCellEventHandler(this.grdCustomers_CellContentClick_1);
            this.CustomerName.HeaderText = "Customer Name";
            this.CustomerName.MinimumWidth = 100;
            this.CustomerName.Name = "CustomerName";
            this.CustomerName.ReadOnly = true;
            this.CustomerAddress.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.CustomerAddress.HeaderText = "Address";
            this.CustomerAddress.MinimumWidth = 200;
            this.CustomerAddress.Name = "CustomerAddress";
            this.CustomerAddress.ReadOnly = true;
            this.CustomerAddress.Width = 200;
            this.AccountNumber.HeaderText = "AccountNumber";
            this.AccountNumber.Name = "AccountNumber";
            this.AccountNumber.ReadOnly = true;
            this.AccountNumber.Visible = false;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(499, 589);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.panel1);
            base.Name = "frmSelectCustomer";
            base.Padding = new Padding(7);
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Customer";
            base.Load += new EventHandler(this.frmSelectCustomer_Load);
            base.Shown += new EventHandler(this.frmSelectCustomer_Shown);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((ISupportInitialize)this.grdCustomers).EndInit();
            base.ResumeLayout(false);
        }

        private void label2_Click(object sender, EventArgs e)
        {
        }

        private void frmSelectCustomer_Load(object sender, EventArgs e)
        {
        }

        private void frmSelectCustomer_Shown(object sender, EventArgs e)
        {
            // Wrapping must be on before AutoResizeRow runs, or multi-line addresses stay one line
            // high.
            this.grdCustomers.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            for (int i = 0; i < this.grdCustomers.Rows.Count; i++)
            {
                this.grdCustomers.AutoResizeRow(i);
            }
            this.grdCustomers.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            this.btnUseSelectedCustomer.Enabled = this.grdCustomers.Rows.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void setCustomerAddress(string AddressType, string Address)
        {
            // The match is exact and case-sensitive, so any other value, null included, writes the
            // shipping box.
            if (AddressType == "billing")
            {
                this.txtBillingAddress.Text = Address;
            }
            else
            {
                this.txtShippingAddress.Text = Address;
            }
        }

        public void setCustomerAddresses(string[] arrBillingAddress, string[] arrShippingAddress)
        {
        }

        public void setDatabase(SqlConnection connection)
        {
            this.connection = connection;
        }
    }
}
