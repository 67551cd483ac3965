namespace SelveDor
{
    partial class User_Decode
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
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.globalEnable = new System.Windows.Forms.CheckBox();
            this.userDecodeView = new System.Windows.Forms.DataGridView();
            this.decodeLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.multiplier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.startByte = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.startBit = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.nbits = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.decodeEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.userDecodeView)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(77, 247);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addRowButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(158, 247);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 2;
            this.removeButton.Text = "Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeRowButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(643, 247);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // globalEnable
            // 
            this.globalEnable.AutoSize = true;
            this.globalEnable.Location = new System.Drawing.Point(12, 251);
            this.globalEnable.Name = "globalEnable";
            this.globalEnable.Size = new System.Drawing.Size(59, 17);
            this.globalEnable.TabIndex = 4;
            this.globalEnable.Text = "Enable";
            this.globalEnable.UseVisualStyleBackColor = true;
            // 
            // userDecodeView
            // 
            this.userDecodeView.AllowUserToAddRows = false;
            this.userDecodeView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.userDecodeView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.userDecodeView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.decodeLabel,
            this.filter,
            this.multiplier,
            this.Offset,
            this.startByte,
            this.startBit,
            this.nbits,
            this.decodeEnabled});
            this.userDecodeView.Location = new System.Drawing.Point(12, 27);
            this.userDecodeView.Name = "userDecodeView";
            this.userDecodeView.Size = new System.Drawing.Size(706, 212);
            this.userDecodeView.TabIndex = 5;
            this.userDecodeView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.userDecodeView_CellBeginEdit);
            this.userDecodeView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.userDecodeView_CellContentClick);
            this.userDecodeView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.userDecodeView_CellValueChanged);
            // 
            // decodeLabel
            // 
            this.decodeLabel.HeaderText = "Label";
            this.decodeLabel.Name = "decodeLabel";
            // 
            // filter
            // 
            this.filter.HeaderText = "Filter";
            this.filter.Name = "filter";
            // 
            // multiplier
            // 
            this.multiplier.HeaderText = "Multiplier";
            this.multiplier.Name = "multiplier";
            // 
            // Offset
            // 
            this.Offset.HeaderText = "Offset";
            this.Offset.Name = "Offset";
            // 
            // startByte
            // 
            this.startByte.HeaderText = "Start Byte";
            this.startByte.Name = "startByte";
            // 
            // startBit
            // 
            this.startBit.HeaderText = "Start Bit";
            this.startBit.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.startBit.Name = "startBit";
            // 
            // nbits
            // 
            this.nbits.HeaderText = "How Many (bits)";
            this.nbits.Name = "nbits";
            // 
            // decodeEnabled
            // 
            this.decodeEnabled.FalseValue = "";
            this.decodeEnabled.HeaderText = "Enabled";
            this.decodeEnabled.Name = "decodeEnabled";
            this.decodeEnabled.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.decodeEnabled.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.decodeEnabled.TrueValue = "";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(730, 24);
            this.menuStrip1.TabIndex = 7;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.loadToolStripMenuItem.Text = "Load";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(111, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // moveUpButton
            // 
            this.moveUpButton.Location = new System.Drawing.Point(239, 247);
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Size = new System.Drawing.Size(75, 23);
            this.moveUpButton.TabIndex = 8;
            this.moveUpButton.Text = "Up";
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
            // 
            // moveDownButton
            // 
            this.moveDownButton.Location = new System.Drawing.Point(320, 247);
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Size = new System.Drawing.Size(75, 23);
            this.moveDownButton.TabIndex = 9;
            this.moveDownButton.Text = "Down";
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
            // 
            // User_Decode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(730, 283);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.moveUpButton);
            this.Controls.Add(this.userDecodeView);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.globalEnable);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "User_Decode";
            this.Text = "User_Decode";
            ((System.ComponentModel.ISupportInitialize)(this.userDecodeView)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.CheckBox globalEnable;
        private System.Windows.Forms.DataGridView userDecodeView;
        private System.Windows.Forms.DataGridViewTextBoxColumn decodeLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn filter;
        private System.Windows.Forms.DataGridViewTextBoxColumn multiplier;
        private System.Windows.Forms.DataGridViewTextBoxColumn Offset;
        private System.Windows.Forms.DataGridViewTextBoxColumn startByte;
        private System.Windows.Forms.DataGridViewComboBoxColumn startBit;
        private System.Windows.Forms.DataGridViewTextBoxColumn nbits;
        private System.Windows.Forms.DataGridViewCheckBoxColumn decodeEnabled;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.Button moveDownButton;
    }
}
