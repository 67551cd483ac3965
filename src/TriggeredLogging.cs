using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;

namespace SelveDor
{
    public class TriggeredLogging : Form
    {
	    // ----------------
	    // Member variables
	    // ----------------

        private MainForm mainForm;
		/// <summary>
		/// Keys are cleaned trigger strings. Values are filter ids from FiltersInstance.NewFilter.
		/// </summary>
		private Dictionary<string, uint> id_Lookup;
		private bool initialized;
		/// <summary>
		/// Set only just before an error uncheck, and cleared by the CellValueChanged call that
		/// this uncheck raises.
		/// </summary>
		private bool programmaticUncheck;

		private System.ComponentModel.IContainer components;
		private DataGridView triggeredLoggingView;
		private Button addRowButton;
		private Button removeRowButton;
		private Button closeButton;
		private SaveFileDialog TriggeredLoggingDialog;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn Column2;
		private DataGridViewTextBoxColumn Column3;
		private DataGridViewTextBoxColumn Column4;
		private DataGridViewCheckBoxColumn Column5;
		private HelpProvider helpProvider;

		public DataGridView TriggeredLoggingView
		{
			get { return triggeredLoggingView; }
		}

        // --------------
		// Initialization
		// --------------

        public TriggeredLogging()
        {
			InitializeComponent();
			mainForm = MainForm.GetInstance();
			id_Lookup = new Dictionary<string, uint>(); // trigger message -> filter id
			helpProvider.HelpNamespace = mainForm.HelpFilePath;
			initialized = true;
        }

        private void Triggered_Logging_Shown(object sender, EventArgs e)
        {
	        // Add the default number of rows: 4 for now.
	        for(int i = 0; i < 4; ++i)
				addRowButton_Click(null, null);
	        ClearSelection(); // Don't start out with a selected row.
        }

		private void OnClose(object sender, FormClosingEventArgs e)
		{
			// Instead of closing when the user "closes" the window, just hide it.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// The form is only hidden, so this instance, its rows and its running filters stay
				// alive. It really closes only when its owner, the system or the application's exit
				// closes it.
				e.Cancel = true;
				this.Hide();
				mainForm.Focus();
			}
		}

		// ------------------
        // Button Functions
		// ------------------

        private void addRowButton_Click(object sender, EventArgs e) // Add a row of default empty triggered logging filters.
        {
	        // Rows are added under the same lock that the cell handlers and TriggeredLoggingAction
	        // take, so a row is never added while another thread walks the grid.
	        lock(triggeredLoggingView)
	        {
		        // These values are Before, Message, After, File, On/Off
		        triggeredLoggingView.Rows.Add(new object[] {100, "", 100, "", false});
				// The checkbox is read-only; toggling is handled in CellContentClick.
		        triggeredLoggingView[4, triggeredLoggingView.Rows.Count-1].ReadOnly = true;
			}
        }

        private void removeRowButton_Click(object sender, EventArgs e) // Remove the selected row if there is one, or the last if not.
        {
	        lock(triggeredLoggingView)
	        {
		        int removalIndex;
		        string message;
		        // MultiSelect is false, so at most one cell is selected.
		        if (triggeredLoggingView.SelectedCells.Count > 0)
		        {
			        removalIndex = triggeredLoggingView.SelectedCells[0].RowIndex;
			        message = triggeredLoggingView.Rows[removalIndex].Cells[1].Value.ToString();
			        // The key is the text currently in the cell. For a checked row that is the
			        // cleaned trigger written back during validation.
			        if (id_Lookup.ContainsKey(message))
			        {
				        EndTriggeredLogging(id_Lookup[message]);
				        id_Lookup.Remove(message);
			        }
					triggeredLoggingView.Rows.RemoveAt(removalIndex);
		        }
		        else if (triggeredLoggingView.Rows.Count > 0)
		        {
			        message = triggeredLoggingView[1, triggeredLoggingView.Rows.Count - 1].Value.ToString();
					if (id_Lookup.ContainsKey(message))
					{
						EndTriggeredLogging(id_Lookup[message]);
						id_Lookup.Remove(message);
					}
					triggeredLoggingView.Rows.RemoveAt(triggeredLoggingView.Rows.Count - 1);
		        }
	        }
        }

		private void closeButton_Click(object sender, EventArgs e) // Close the window.
		{
			Close();
		}

		// ----------------
        // Event Handlers
		// ----------------

        private void TriggeredLogging_Click(object sender, EventArgs e) // When the window is clicked, deselect the cell that's currently selected.
        {
            ClearSelection();
        }

        private void menuStrip1_Click(object sender, EventArgs e) // When the menu strip is clicked, do the same.
        {
            ClearSelection();
        }

        // These four functions deal with the AfterValueChanged, BeforeEdit, Cell Clicked, and ContentClicked events.
        // I'm sure they're named differently, but this is the logical flow, so it's the way the code is ordered.

        // The value changed event will be fired when:
        // 1.) The checkbox value is changed (manually or programmatically).
        // 2.) Before an edit is committed.
        // 3.) When the value is reset (because the edit is blocked).
        private void triggeredLoggingView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
			// Events raised while InitializeComponent runs would arrive before id_Lookup exists.
			if(initialized)
			{
				// Monitor locks are re-entrant on one thread, so the nested CellValueChanged calls
				// caused by writes in this handler do not deadlock.
				lock(triggeredLoggingView)
				{
					lock(id_Lookup)
					{
						// Empty value cells contain a null object instead of an empty string... This causes errors later on, so checking for a null value here.
						if (triggeredLoggingView[e.ColumnIndex, e.RowIndex].Value == null) 
							triggeredLoggingView[e.ColumnIndex, e.RowIndex].Value = "";
						if (e.ColumnIndex == 4) // Process the check marks!
						{
							int numPrev = 0;
							int numPost = 0;

							// extract the 4 fields
							string numPrevString = triggeredLoggingView[0, e.RowIndex].Value.ToString();
							string triggerMessage = triggeredLoggingView[1, e.RowIndex].Value.ToString();
							string numPostString  = triggeredLoggingView[2, e.RowIndex].Value.ToString();
							string outputFilename = triggeredLoggingView[3, e.RowIndex].Value.ToString();

							if ((bool)triggeredLoggingView[4, e.RowIndex].Value) // If checked, a filter should be created.
							{
								// Sanity check the various conditions to ensure the settings are valid. If they aren't...
								// 1) uncheck the box.
								// 2) show an error alert
								// If everything is valid, create the filter.
								bool error = false;
								string errormessage = "";
								// Check for blank entries first
								if(string.IsNullOrEmpty(numPrevString)) {
									error = true;
									errormessage = "Please enter a number for pre-msgs.";
								}
								else if(string.IsNullOrEmpty(triggerMessage)) {
									error = true;
									errormessage = "Please enter a trigger message.";
								
								}
								else if(string.IsNullOrEmpty(numPostString)) {
									error = true;
									errormessage = "Please enter a number for post-msgs.";
								
								}
								else if(string.IsNullOrEmpty(outputFilename)) {
									error = true;
									errormessage = "Please enter a file.";
								}
								// Ok, we have values, sanity check 
								else if(!Int32.TryParse(numPrevString, out numPrev) || numPrev < 0) {
									error = true;
									errormessage = "The number of previous messages is negative, too long, or contains invalid characters.\nMust be between 0 and 2,147,483,647.";
								}
								// Take ?-- wildcards, and replace with actual nybwhex. Only apply to outgoing filter -- not display.
								else if(!MainForm.TryFormatHexBinString(triggerMessage, out triggerMessage)) {
									error = true;
									errormessage = SelveDor.Properties.Resources.BadHexString + SelveDor.Properties.Resources.WildCards;
								}
								else if(!Int32.TryParse(numPostString, out numPost) || numPost < 0) {
									error = true;
									errormessage = "The number of post messages is negative, too long, or contains invalid characters.\nMust be between 0 and 2,147,483,647.";
								}
								// If the result of IsPathRooted is false, the file is invalid.
								// This also means we don't need to check for a null filename, because this catches those, too. =)
								else if(!Path.IsPathRooted(outputFilename)) {
									error = true;
									errormessage = "File path is not valid.";
								}
								// Do filter on the CLEANED triggerMessage, not the displayed triggerMessage.
								else {
									// The write must come before the duplicate check, which
									// compares cell text. It also raises CellValueChanged for
									// column 1, which only does the null check.
									triggeredLoggingView[1, e.RowIndex].Value = triggerMessage;
									if (IsDuplicateTriggeredLogging(e.RowIndex)) {
										error = true;
										errormessage = "Matching triggered logging already exists.";
									}
								}

								// handle errors.
								if(error) {
									MessageBox.Show(this, errormessage, SelveDor.Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
									// Writing false below raises CellValueChanged again on this
									// thread before this call returns. The flag sends that nested
									// call to the last branch, which clears it, because no filter
									// exists to end.
									programmaticUncheck = true;
									triggeredLoggingView[4, e.RowIndex].Value = false;
								}
								// This filter hasn't already been created.
								else if(!id_Lookup.ContainsKey(triggerMessage)) {
									id_Lookup.Add( triggerMessage, NewTriggeredLogging(triggerMessage, numPrev, numPost, outputFilename) );
								}
							}
							else if (!programmaticUncheck)
							// The Filter was unchecked by an edit, end any active filter for that trigger message!
							{
							    if (id_Lookup.ContainsKey(triggerMessage)) 
								{
							        EndTriggeredLogging(id_Lookup[triggerMessage]);
							        id_Lookup.Remove(triggerMessage);
							    }
							}
							else 
							// No filter should be made, because this is an unchecking due to an error.
							// It's important to avoid calling EndTriggeredLogging(), because that will result in a Filter.ID not found, crashing the program.
							{
								programmaticUncheck = false;
							}
						}
					}
				}
			}
        }

        private void triggeredLoggingView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) // When a cell is about to be edited, check which column it is and make sure the filter is turned off if it is on any activity row.
        {
	        // Unchecking before the edit starts ends the filter while the cell still holds the old
	        // trigger text, which is the key stored in id_Lookup.
	        if (e.ColumnIndex != 4)
	        {
		        lock(triggeredLoggingView)
					triggeredLoggingView[4, e.RowIndex].Value = false; // If this is a text edit, turn off filter.
	        }
        }

        private void triggeredLoggingView_CellClick(object sender, DataGridViewCellEventArgs e) // When a cell is clicked, check if it's the file name. If it is, open the file dialog.
        {
	        if (e.ColumnIndex == 3 && e.RowIndex != -1)
	        {
		        lock(triggeredLoggingView)
		        {
					TriggeredLoggingDialog.ShowDialog(this);
					if (!string.IsNullOrEmpty(TriggeredLoggingDialog.FileName))
					{
						triggeredLoggingView[3, e.RowIndex].Value = TriggeredLoggingDialog.FileName; // Set the filename.
						// Unchecking stops a running filter from continuing with the old file.
						triggeredLoggingView[4, e.RowIndex].Value = false; // Turn off the filter.
						// Resetting FileName means a dialog cancelled later returns empty and
						// leaves the cell unchanged.
						TriggeredLoggingDialog.FileName = "";
					}
				}
	        }
        }

        private void triggeredLoggingView_CellContentClick(object sender, DataGridViewCellEventArgs e) // When the cell's checkbox is clicked, toggle the checkbox value.
        {
	        if (e.ColumnIndex == 4 && e.RowIndex != -1)
	        {
		        lock (triggeredLoggingView)
		        {
			        triggeredLoggingView[4, e.RowIndex].Value = !(bool) triggeredLoggingView[4, e.RowIndex].Value; // Toggle the checkbox.
		        }
	        }
        }

        private void triggeredLoggingView_Click(object sender, EventArgs e) // When the window or datagridview is clicked, deselect the current cell.
        {
			Point point = triggeredLoggingView.PointToClient(Control.MousePosition);
			DataGridView.HitTestInfo info = triggeredLoggingView.HitTest(point.X, point.Y);
			if(info.Type != DataGridViewHitTestType.Cell) // If this click wasn't directly on a cell, clear the selection.
	            ClearSelection();
        }

        // ---------------
        // Triggered Logging
        // ---------------

		public bool IsDuplicateTriggeredLogging(int rowIndex)
		{
			for (int i = 0; i < triggeredLoggingView.Rows.Count; ++i)
				if(i != rowIndex && (bool)triggeredLoggingView[4, i].Value) // If this isn't the checked row we're dealing with, and the checkbox is marked...
					if(triggeredLoggingView[1, i].Value.ToString() == triggeredLoggingView[1, rowIndex].Value.ToString()) // If the message is a duplicate...
						return true;
			return false;
		}

		// Deselect all cells and move focus away from the grid.
		private void ClearSelection()
		{
			lock(triggeredLoggingView)
			{
				// Setting a current cell leaves the grid with a defined current cell before the
				// selection is cleared. The row check avoids indexing [0,0] in an empty grid.
				if (triggeredLoggingView.RowCount > 0)
					triggeredLoggingView.CurrentCell = triggeredLoggingView[0, 0];
				triggeredLoggingView.ClearSelection();
			}
			closeButton.Focus(); // Transfer focus to a button that's always visible.
		}

		// ------------------
        // Middleman Functions
        // ------------------

		private uint NewTriggeredLogging(string triggerMessage, int numPrev, int numPost, string filename)
		{
			return mainForm.FiltersInstance.NewFilter(triggerMessage, false,
				new TriggeredLoggingAction(numPrev, triggerMessage, numPost, filename));
		}
		private void EndTriggeredLogging(uint id)
		{
			mainForm.FiltersInstance.EndFilter(id);
		}

		public static void FlushToFile(List<string[]> recordedList, int msgIndex, string timeStamp, string outputFilename)
		{
			int lineNum = 1;
			// An empty filename writes nothing.
			if (!string.IsNullOrEmpty(outputFilename))
			{
				// Check file extension to determine if we want to output CSV or txt file:
				string extension = System.IO.Path.GetExtension(outputFilename);

				// StreamWriter with a path overwrites an existing file.
				StreamWriter writer = new StreamWriter(outputFilename);

				// Writing on one big stream will take too long.
				// Writing into an array and then to file is also kind of slow. I don't know why but at times the writing is really slow.
				if(extension == ".html") {
					writer.Write("<html>\n<head>\n");
					writer.Write("<style>\n");
					writer.Write("td{color:#333;padding-left:30px;padding-right:30px;}\n");
					writer.Write("h1{font-size:200%;border:1px solid #ccc;border-width: 0px 0px 1px 0px;color:#777;text-align:center;}\n");
					writer.Write("#found{background-color:#9cf}\n");
					writer.Write("</style>");
					writer.Write("\n</head>\n\n<body>\n");

					writer.Write("\n\n\n<h1>Message Found " + timeStamp + "</h1>");

					writer.Write("\n<table border=\"1\">\n");
					writer.Write("<tr><td>Line Number</td><td>TimeStamp</td><td>Device</td><td>Message</td></tr>\n");

					foreach (string[] rline in recordedList)
					{
						if(lineNum == msgIndex)
							writer.Write("<tr id=\"found\"><td>");
						else
							writer.Write("<tr><td>");

						writer.WriteLine(lineNum + "</td><td>" + rline[0] + "</td><td>" + rline[1] + "</td><td>" + rline[2] + "</td>\n");
						++lineNum;
					}
				}
				else // Plain text output.
				{
					writer.WriteLine("Message Found " + timeStamp);
					writer.WriteLine("\tNum \tTimeStamp \tDevice \t\tMessage");
					writer.WriteLine("\t--------------------------------------------------");

					foreach (string[] rline in recordedList)
					{
						if(lineNum == msgIndex)
							writer.WriteLine("******* " + lineNum + "\t" + rline[0] + "\t\t" + rline[1] + "\t\t" + rline[2]);
						else
							writer.WriteLine("\t" + lineNum + "\t" + rline[0] + "\t\t" + rline[1] + "\t\t" + rline[2]);
						++lineNum;
					}
				}

				writer.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			triggeredLoggingView = new DataGridView();
			Column1 = new DataGridViewTextBoxColumn();
			Column2 = new DataGridViewTextBoxColumn();
			Column3 = new DataGridViewTextBoxColumn();
			Column4 = new DataGridViewTextBoxColumn();
			Column5 = new DataGridViewCheckBoxColumn();
			addRowButton = new Button();
			removeRowButton = new Button();
			closeButton = new Button();
			TriggeredLoggingDialog = new SaveFileDialog();
			helpProvider = new HelpProvider();
			((System.ComponentModel.ISupportInitialize)triggeredLoggingView).BeginInit();
			this.SuspendLayout();
			// 
			// triggeredLoggingView
			// 
			triggeredLoggingView.AllowUserToAddRows = false;
			triggeredLoggingView.AllowUserToDeleteRows = false;
			triggeredLoggingView.AllowUserToResizeColumns = false;
			triggeredLoggingView.AllowUserToResizeRows = false;
			triggeredLoggingView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			triggeredLoggingView.Columns.AddRange(new DataGridViewColumn[] {Column1, Column2, Column3, Column4, Column5});
			triggeredLoggingView.Location = new Point(12, 12);
			triggeredLoggingView.MultiSelect = false;
			triggeredLoggingView.Name = "triggeredLoggingView";
			triggeredLoggingView.RowHeadersVisible = false;
			triggeredLoggingView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			triggeredLoggingView.SelectionMode = DataGridViewSelectionMode.CellSelect;
			triggeredLoggingView.Size = new Size(650, 200);
			triggeredLoggingView.TabIndex = 0;
			triggeredLoggingView.CellValueChanged += new DataGridViewCellEventHandler(triggeredLoggingView_CellValueChanged);
			triggeredLoggingView.CellBeginEdit += new DataGridViewCellCancelEventHandler(triggeredLoggingView_CellBeginEdit);
			triggeredLoggingView.CellClick += new DataGridViewCellEventHandler(triggeredLoggingView_CellClick);
			triggeredLoggingView.Click += new EventHandler(triggeredLoggingView_Click);
			triggeredLoggingView.CellContentClick += new DataGridViewCellEventHandler(triggeredLoggingView_CellContentClick);
			// 
			// Column1
			// 
			Column1.HeaderText = "Num Pre-Msgs";
			Column1.Name = "Column1";
			Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
			Column1.Width = 85;
			// 
			// Column2
			// 
			Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			Column2.HeaderText = "Trigger Message";
			Column2.Name = "Column2";
			Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// Column3
			// 
			Column3.HeaderText = "Num Post-Msgs";
			Column3.Name = "Column3";
			Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
			Column3.Width = 90;
			// 
			// Column4
			// 
			Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			Column4.HeaderText = "File";
			Column4.Name = "Column4";
			Column4.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// Column5
			// 
			Column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
			Column5.HeaderText = "Enabled";
			Column5.Name = "Column5";
			Column5.Width = 52;
			// 
			// addRowButton
			// 
			addRowButton.Location = new Point(12, 226);
			addRowButton.Name = "addRowButton";
			addRowButton.Size = new Size(100, 23);
			addRowButton.TabIndex = 1;
			addRowButton.Text = "Add Row";
			addRowButton.UseVisualStyleBackColor = true;
			addRowButton.Click += new EventHandler(addRowButton_Click);
			// 
			// removeRowButton
			// 
			removeRowButton.Location = new Point(118, 226);
			removeRowButton.Name = "removeRowButton";
			removeRowButton.Size = new Size(100, 23);
			removeRowButton.TabIndex = 2;
			removeRowButton.Text = "Remove Row";
			removeRowButton.UseVisualStyleBackColor = true;
			removeRowButton.Click += new EventHandler(removeRowButton_Click);
			// 
			// closeButton
			// 
			closeButton.Location = new Point(562, 226);
			closeButton.Name = "closeButton";
			closeButton.Size = new Size(100, 23);
			closeButton.TabIndex = 3;
			closeButton.Text = "Close";
			closeButton.UseVisualStyleBackColor = true;
			closeButton.Click += new EventHandler(closeButton_Click);
			// 
			// TriggeredLoggingDialog
			// 
			TriggeredLoggingDialog.Filter = "Html Files (*.html)|*.html|Text File (*.txt)|*.txt||";
			// 
			// TriggeredLogging
			// 
			AcceptButton = closeButton;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			CancelButton = closeButton;
			ClientSize = new Size(674, 261);
			this.Controls.Add(closeButton);
			this.Controls.Add(removeRowButton);
			this.Controls.Add(addRowButton);
			this.Controls.Add(triggeredLoggingView);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			helpProvider.SetHelpKeyword(this, "TriggeredLogging.html");
			helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "TriggeredLogging";
			helpProvider.SetShowHelp(this, true);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Triggered Logging";
			Shown += new EventHandler(Triggered_Logging_Shown);
			this.Click += new EventHandler(TriggeredLogging_Click);
			FormClosing += new FormClosingEventHandler(OnClose);
			((System.ComponentModel.ISupportInitialize)triggeredLoggingView).EndInit();
			this.ResumeLayout(false);
		}
    }

    public abstract class FilterAction
    {
	    protected MainForm mainForm;

	    public abstract void DoAction(string devicename, string message, ulong timestamp);
    }

    public class TriggeredLoggingAction : FilterAction
    {
	    private string trigger; // Used to find and uncheck the matching row once the log has been written.
	    private int numPrev;
	    private int numPost;
	    private string outputFilename;
	    private bool triggerEnabled;
	    private bool messageFound;

		// The array is comprised of, in order:
	    //		timestamp, receiving interface, message
		private List<string[]> recordedList;

		private string timeStamp;

		public bool MessageFound
		{
			get { return messageFound; }
		}

	    public TriggeredLoggingAction (int numPrev, string trigger, int numPost, string outputFilename)
	    {
		    this.mainForm = MainForm.GetInstance();
		    this.numPrev = numPrev;
            this.numPost = numPost;
		    this.outputFilename = outputFilename;
		    recordedList = new List<string[]>();
			this.trigger = trigger;
		    triggerEnabled = true;
	    }

        /// <summary>
        /// Writes a partial log only if the trigger was seen and no flush has happened yet.
        /// </summary>
        ~TriggeredLoggingAction()
        {
            // Write out whatever has been recorded if the log was never completed.
            try
            {
                WriteLog();
            }
            catch (Exception)
            {
                // An exception leaving a finalizer ends the process; a file that cannot be
                // written loses only this partial log.
            }
        }
		
	    public override void DoAction(string devicename, string message, ulong timestamp)
	    {
		    if (triggerEnabled)
		    {
			    lock (recordedList)
			    {
					// The first call is treated as the trigger. Every later call is a post
					// message.
					if (messageFound) // Collecting the post messages. When the post messages are full, flush the file to the text file.
				    {
					    // The last post message is added in the else branch, so exactly numPost
					    // messages follow the trigger. A numPost of 0 records one message, the
					    // same as 1.
					    if (numPost > 1)
					    {
						    // append tuple
						    recordedList.Add(new[] {timestamp.ToString(), devicename, message});
							--numPost;
					    }
					    else
					    {
						    // Write file to disk based on outputFilename extension.
						    // Send list to a static message.
						    recordedList.Add(new[] {timestamp.ToString(), devicename, message});

						    // msgIndex is 1-based and counts the numPrev earlier lines, so numPrev
						    // + 1 is the trigger line.
						    try
						    {
								TriggeredLogging.FlushToFile(recordedList, numPrev + 1, timeStamp, outputFilename);
						    }
						    catch (Exception e)
						    {
								// Thrown here, on the thread that receives the messages, it would end their
								// receiving; the user is told that the log was not written instead.
								mainForm.BeginInvoke(new MethodInvoker(() => MessageBox.Show(mainForm, e.Message,
									SelveDor.Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand)));
						    }
						    recordedList.Clear();
				        
						    // Set trigger value back to false.
						    triggerEnabled = false;
						    lock(mainForm.TriggeredLoggingInstance.TriggeredLoggingView)
						    {
								for(int i = 0; i < mainForm.TriggeredLoggingInstance.TriggeredLoggingView.Rows.Count; ++i) // Turn off the filter!
									if(mainForm.TriggeredLoggingInstance.TriggeredLoggingView[1, i].Value.ToString() == trigger && (bool)mainForm.TriggeredLoggingInstance.TriggeredLoggingView[4, i].Value)
									{
										// This write raises CellValueChanged with
										// programmaticUncheck false, which ends the filter and
										// removes its id_Lookup entry.
										mainForm.TriggeredLoggingInstance.TriggeredLoggingView[4, i].Value = false;
										break;
									}
						    }
					    }
				    }
				    else // This is where we've found the trigger messsage.
				    {
					    // First set found state to true.
					    messageFound = true;

					    // Create the timestamp string.
					    timeStamp = DateTime.Now.ToString("G", DateTimeFormatInfo.InvariantInfo);

					    // Get the pre messages into the list.
					    lock (mainForm.MessageListInstance)
					    {
						    LinkedList<string[]> fullRecord = new LinkedList<string[]>();
						    int countDown = mainForm.MessageListInstance.Count - 1;

						    string[] concatenatedString = null;
						    // Walks the message list from newest to oldest and keeps numPrev + 1
						    // records: numPrev earlier messages plus the newest one, which is the
						    // last line in the log.
						    while (countDown >= 0 && fullRecord.Count <= numPrev)
						    {
							    string[] row = mainForm.MessageListInstance[countDown--];

							    //		timestamp, receiving interface, message
							    string[] columns = {row[4], row[1], row[6]};

							    // Going backwards, continuation rows come before their header row.
							    // They pile up in concatenatedString until the header row is
							    // reached, and the header text goes in front.
							    if (string.IsNullOrEmpty(row[0])) // If this is a continued message, append it to the record.
								    concatenatedString = arrayConcatenate(columns, concatenatedString);
							    else
							    {
								    // Concatenate any temporary messages we might have left over and add them.
								    concatenatedString = arrayConcatenate(columns, concatenatedString);
			    
									// Sometimes the timestamp is empty; fall back to "0".
			    
								    if (string.IsNullOrEmpty(concatenatedString[0]))
									    concatenatedString[0] = "0";
                                
					                fullRecord.AddFirst(concatenatedString);
								    concatenatedString = null;
							    }
						    }

						    // Here, we have to change the count of the pre-message to match actual number of pre-messages.
						    // In case there aren't enough messages to record.
						    numPrev = fullRecord.Count - 1;

						    recordedList.AddRange(fullRecord);
					    }
				    }
			    }
		    }
	    }

	    public void WriteLog()
	    {
		    if (triggerEnabled && messageFound)
		    {
			    // Cleared first, so this log is never written twice.
			    triggerEnabled = false;
			    TriggeredLogging.FlushToFile(recordedList, numPrev + 1, timeStamp, outputFilename);
		    }
		}

		// Make sure that the string arrays have no null spots. Concat a and b if b isn't null.
		// Each element in the array is concatenated individually. I.e: a[0] = a[0] + b[0]
		// This function assumes that a[] and b[] have the same length. length of 3, actually (TS, Int, msg)
		private static string[] arrayConcatenate(string[] a, string[] b)
		{
			// Modifies a in place and returns it. When b is null, a is returned unchanged.
			if (b != null)
				for (int i = 0; i < a.Length; ++i)
					a[i] = a[i] + b[i];
			return a;
		}
    }
}
