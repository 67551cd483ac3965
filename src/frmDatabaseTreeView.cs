/*
 * Hosts a DatabaseManager whose events drive the window: Open starts a load, progress, warnings
 * and errors fill the bar and the message list, and DatabaseChanged rebuilds that database's root
 * node, keyed by the database name. Selecting a node asks the manager for the fields at the node's
 * full path and builds the grid's columns, rows and tooltips, keeping each column's parser in its
 * Tag. A double-click on a reference column asks the manager for a path of child keys and walks it
 * down from the root. Grid columns are always cleared with the Mono scroll reset first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Database window: opens UEF and DBC files through its DatabaseManager, shows the open
    /// databases as a tree and the selected node's properties in a grid. Double-clicking a
    /// reference cell selects the node it refers to.
    /// </summary>
    public class frmDatabaseTreeView : Form
    {
        /// <summary>
        /// Owns the DatabaseManager and the image list, so both are disposed with this form.
        /// </summary>
        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeDatabaseToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem closeToolStripMenuItem;
        private SplitContainer splitContainer1;
        private TreeView databaseTree;
        private ImageList databaseImages;
        private DataGridView propertyGrid;
        private ListBox loadMessages;
        private ProgressBar loadProgress;
        private OpenFileDialog openDatabaseDlg;

        private MainForm mainForm;
        /// <summary>
        /// Created and wired to this form's handlers in InitializeComponent.
        /// </summary>
        public DatabaseManager databaseManager;

        public frmDatabaseTreeView()
        {
            this.InitializeComponent();
            this.mainForm = MainForm.GetInstance();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.databaseManager = new DatabaseManager(this.components);
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.closeDatabaseToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.splitContainer1 = new SplitContainer();
            this.databaseTree = new TreeView();
            this.databaseImages = new ImageList(this.components);
            this.propertyGrid = new DataGridView();
            this.loadMessages = new ListBox();
            this.loadProgress = new ProgressBar();
            this.openDatabaseDlg = new OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.propertyGrid).BeginInit();
            this.SuspendLayout();
            // 
            // databaseManager
            // 
            this.databaseManager.LoadProgress += new DatabaseManager.ProgressEventHandler(this.databaseManager_LoadProgress);
            this.databaseManager.LoadWarning += new DatabaseManager.MessageEventHandler(this.databaseManager_LoadWarning);
            this.databaseManager.LoadError += new DatabaseManager.MessageEventHandler(this.databaseManager_LoadError);
            this.databaseManager.LoadComplete += new DatabaseManager.ResultEventHandler(this.databaseManager_LoadComplete);
            this.databaseManager.DatabaseChanged += new DatabaseManager.DatabaseChangedEventHandler(this.databaseManager_DatabaseChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.fileToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(640, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.openToolStripMenuItem,
                this.closeDatabaseToolStripMenuItem,
                this.toolStripSeparator1,
                this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "&Open Database...";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // closeDatabaseToolStripMenuItem
            // 
            this.closeDatabaseToolStripMenuItem.Name = "closeDatabaseToolStripMenuItem";
            this.closeDatabaseToolStripMenuItem.Text = "Close &Database";
            this.closeDatabaseToolStripMenuItem.Click += new EventHandler(this.closeDatabaseToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.databaseTree);
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer1.Size = new Size(640, 314);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer1.TabIndex = 1;
            // 
            // databaseTree
            // 
            this.databaseTree.Dock = DockStyle.Fill;
            this.databaseTree.HideSelection = false;
            this.databaseTree.ImageList = this.databaseImages;
            this.databaseTree.Name = "databaseTree";
            this.databaseTree.TabIndex = 0;
            this.databaseTree.AfterSelect += new TreeViewEventHandler(this.databaseTree_AfterSelect);
            // 
            // databaseImages
            // 
            // Blank placeholders, one for each image index DatabaseManager gives its nodes.
            for (int i = 0; i < 10; i++)
            {
                this.databaseImages.Images.Add(new Bitmap(16, 16));
            }
            // 
            // propertyGrid
            // 
            this.propertyGrid.AllowUserToAddRows = false;
            this.propertyGrid.AllowUserToDeleteRows = false;
            this.propertyGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ReadOnly = true;
            this.propertyGrid.RowHeadersVisible = false;
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.propertyGrid_CellDoubleClick);
            // 
            // loadMessages
            // 
            this.loadMessages.Dock = DockStyle.Bottom;
            this.loadMessages.HorizontalScrollbar = true;
            this.loadMessages.IntegralHeight = false;
            this.loadMessages.Name = "loadMessages";
            this.loadMessages.Size = new Size(640, 80);
            this.loadMessages.TabIndex = 2;
            // 
            // loadProgress
            // 
            this.loadProgress.Dock = DockStyle.Bottom;
            this.loadProgress.Name = "loadProgress";
            this.loadProgress.Size = new Size(640, 14);
            this.loadProgress.TabIndex = 3;
            // 
            // openDatabaseDlg
            // 
            this.openDatabaseDlg.Filter = "Database Files (*.uef;*.dbc)|*.uef;*.dbc|All Files (*.*)|*.*";
            this.openDatabaseDlg.Title = "Open Database";
            // 
            // frmDatabaseTreeView
            // 
            this.ClientSize = new Size(640, 432);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.loadMessages);
            this.Controls.Add(this.loadProgress);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmDatabaseTreeView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Database";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)this.propertyGrid).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            // Only a close from the owner really closes this form; any other close hides it, so
            // the open databases stay open for decoding.
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
                this.mainForm.Focus();
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.openDatabaseDlg.ShowDialog(this) == DialogResult.OK)
            {
                // Clearing here means the list shows only the messages of the current load; the
                // outcome arrives later through the manager's events.
                this.loadMessages.Items.Clear();
                this.databaseManager.BeginLoad(this.openDatabaseDlg.FileName);
            }
        }

        private void closeDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The database closed is the one the selected node belongs to.
            if (this.databaseTree.SelectedNode != null)
            {
                // The root's Name is the database key given to it in
                // databaseManager_DatabaseChanged.
                TreeNode root = this.databaseTree.SelectedNode;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                this.databaseManager.CloseDatabase(root.Name);
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void databaseManager_LoadProgress(int progress)
        {
            // A ProgressBar throws ArgumentOutOfRangeException for a value outside its Minimum and
            // Maximum, 0 to 100 here by default.
            this.loadProgress.Value = progress;
        }

        private void databaseManager_LoadWarning(int line, string message)
        {
            this.loadMessages.Items.Add("Warning, line " + line + ": " + message);
        }

        private void databaseManager_LoadError(int line, string message)
        {
            this.loadMessages.Items.Add("Error, line " + line + ": " + message);
        }

        private void databaseManager_LoadComplete(bool success)
        {
            // The bar is reset so the next load starts empty.
            this.loadProgress.Value = 0;
            this.loadMessages.Items.Add(success ? "Database loaded." : "Database not loaded.");
        }

        private void databaseManager_DatabaseChanged(string database)
        {
            // Loading over an open copy closes it on the loader's thread, so the tree is changed
            // on the window's own.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DatabaseManager.DatabaseChangedEventHandler(this.databaseManager_DatabaseChanged), database);
                return;
            }
            // RemoveByKey matches the node Name and does nothing when none matches, so the same
            // steps serve a first load, a reload and a close; when getDatabaseNodes returns null
            // the database stays out of the tree.
            this.databaseTree.Nodes.RemoveByKey(database);
            TreeNode node = this.databaseManager.getDatabaseNodes(database);
            if (node != null)
            {
                // The key must be set on the node so RemoveByKey, the close-database walk and
                // reference walks can find it.
                node.Name = database;
                this.databaseTree.Nodes.Add(node);
                node.Expand();
            }
            // Under Mono the grid stays scrolled to its old column after the columns are cleared,
            // and the next paint fails; moving to the first cell scrolls it back.
            if (this.propertyGrid.Rows.Count > 0) { this.propertyGrid.CurrentCell = this.propertyGrid[0, 0]; }
            // The shown properties may belong to the changed database, so the grid is emptied.
            this.propertyGrid.Columns.Clear();
        }

        private void databaseTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            List<string> headers;
            List<DatabaseValueParser> parsers;
            List<List<string>> properties;
            List<List<string>> comments;

            if (this.propertyGrid.Rows.Count > 0) { this.propertyGrid.CurrentCell = this.propertyGrid[0, 0]; }
            this.propertyGrid.Columns.Clear();
            // FullPath joins the node texts with the tree's PathSeparator; a false result leaves
            // the grid with no columns.
            if (!this.databaseManager.getFieldProperties(e.Node.FullPath, out headers, out parsers, out properties, out comments))
            {
                return;
            }
            for (int i = 0; i < headers.Count; i++)
            {
                int column = this.propertyGrid.Columns.Add(headers[i], headers[i]);
                this.propertyGrid.Columns[column].SortMode = DataGridViewColumnSortMode.NotSortable;
                // The parser is kept on the column so a double-click can check isRef without
                // asking the manager again.
                this.propertyGrid.Columns[column].Tag = parsers[i];
                if (parsers[i].isRef)
                {
                    // A reference is shown as a link; double-clicking it follows it.
                    this.propertyGrid.Columns[column].DefaultCellStyle.ForeColor = Color.Blue;
                }
            }
            for (int i = 0; i < properties.Count; i++)
            {
                // Each property row gives one cell per header in order, and comments[i] is aligned
                // with it column by column.
                int row = this.propertyGrid.Rows.Add(properties[i].ToArray());
                for (int j = 0; j < comments[i].Count; j++)
                {
                    this.propertyGrid[j, row].ToolTipText = comments[i][j];
                }
            }
        }

        private void propertyGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (index -1) and non-reference columns are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !((DatabaseValueParser)this.propertyGrid.Columns[e.ColumnIndex].Tag).isRef)
            {
                return;
            }
            TreeNode node = this.databaseTree.SelectedNode;
            // The reference is found from the selected node's path, the column's header and the
            // row; null means there is nothing to follow.
            string[] path = this.databaseManager.getReferencePath(node.FullPath, this.propertyGrid.Columns[e.ColumnIndex].HeaderText, e.RowIndex);
            if (path == null)
            {
                return;
            }
            // The path starts below the database's own node.
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            foreach (string key in path)
            {
                // Nodes[key] matches child Names and gives null when none matches, so a broken
                // path leaves the selection unchanged.
                node = node.Nodes[key];
                if (node == null)
                {
                    return;
                }
            }
            // Setting SelectedNode raises AfterSelect, which refills the grid with the target
            // node's properties.
            this.databaseTree.SelectedNode = node;
        }
    }
}
