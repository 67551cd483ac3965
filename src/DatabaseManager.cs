using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace SelveDor
{
    /// <summary>
    /// Manages Loading/Saving databases of various forms.
    /// </summary>
    public class DatabaseManager : Component
    {
        #region Variables / Events / Delegates
        public bool SuppressWarnings;

        #region Delegates
        public delegate void MessageEventHandler(int line, string message);
        public delegate void ProgressEventHandler(int progress);
        public delegate void ResultEventHandler(bool success);
        public delegate void DatabaseChangedEventHandler(string database);
        #endregion // Delegates
        #region Delegate Messages
        private MessageEventHandler LoadingErrorDelegates;
        private MessageEventHandler SavingErrorDelegates;
        private MessageEventHandler LoadingWarningDelegates;
        private MessageEventHandler SavingWarningDelegates;
        private ProgressEventHandler LoadingProgressDelegates;
        private ProgressEventHandler SavingProgressDelegates;
        private ResultEventHandler LoadCompleteDelegates;
        private ResultEventHandler SaveCompleteDelegates;
        private DatabaseChangedEventHandler DatabaseChangedDelegates;
        #endregion //Delegate Messages

        private IContainer components;
        private BackgroundWorker loadBackgroundWorker;
        private BackgroundWorker saveBackgroundWorker;
        private string pathSeparator = "\\";

        /// <summary>
        /// Event which is fired when error is reported during database load
        /// </summary>
        public event MessageEventHandler LoadError { add { LoadingErrorDelegates += value; } remove { LoadingErrorDelegates -= value; } }

        /// <summary>
        /// Event which is fired when error is reported during database save
        /// </summary>
        public event MessageEventHandler SaveError { add { SavingErrorDelegates += value; } remove { SavingErrorDelegates -= value; } }

        /// <summary>
        /// Event which is fired when warning is reported during database load
        /// </summary>
        public event MessageEventHandler LoadWarning { add { LoadingWarningDelegates += value; } remove { LoadingWarningDelegates -= value; } }

        /// <summary>
        /// Event which is fired when warning is reported during database save
        /// </summary>
        public event MessageEventHandler SaveWarning { add { SavingWarningDelegates += value; } remove { SavingWarningDelegates -= value; } }

        /// <summary>
        /// Event which is fired for progress updates during database load
        /// </summary>
        public event ProgressEventHandler LoadProgress { add { LoadingProgressDelegates += value; } remove { LoadingProgressDelegates -= value; } }

        /// <summary>
        /// Event which is fired for progress updates during save
        /// </summary>
        public event ProgressEventHandler SaveProgress { add { SavingProgressDelegates += value; } remove { SavingProgressDelegates -= value; } }

        /// <summary>
        /// Event which is fired for when the database is finished loading
        /// </summary>
        public event ResultEventHandler LoadComplete { add { LoadCompleteDelegates += value; } remove { LoadCompleteDelegates -= value; } }

        /// <summary>
        /// Event which is fired for when the database is finished saving
        /// </summary>
        public event ResultEventHandler SaveComplete { add { SaveCompleteDelegates += value; } remove { SaveCompleteDelegates -= value; } }

        /// <summary>
        /// Event which is fired when the databaseDict is changed
        /// </summary>
        public event DatabaseChangedEventHandler DatabaseChanged { add { DatabaseChangedDelegates += value; } remove { DatabaseChangedDelegates -= value; } }

        private void RaiseDatabaseChangedEvent(string database)
        {
            /// raise <c>DatabaseChanged</c>(database) event

            if (DatabaseChangedDelegates != null)
            {
                DatabaseChangedDelegates(database);
            }
        }
        #endregion // Variables

        /// <summary>
        /// The Database object which stores the open database
        /// </summary>
        public Dictionary<string, Database> databaseDict = new Dictionary<string, Database>();

        public DatabaseManager()
        {
            InitializeComponent();
        }

        public DatabaseManager(IContainer container)
        {
            // Adding to the container lets the owning form dispose this component along with its
            // own.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Separator used in database paths; also applied to every open database
        /// </summary>
        public string ParthSeparator
        {
            get
            {
                return pathSeparator;
            }
            set
            {
                pathSeparator = value;
                // Existing databases are updated here. Path splitting in getReferencePath and
                // getFieldProperties uses pathSeparator, so both sides must agree.
                foreach (Database d in databaseDict.Values)
                {
                    d.PathSeparator = pathSeparator;
                }
            }
        }

        /// <summary>
        /// True when at least one database is open
        /// </summary>
        public bool DatabaseOpen
        {
            get
            {
                // Any entry in databaseDict counts. A failed load never adds one.
                return databaseDict.Count > 0;
            }
        }

        #region Load Methods

        /// <summary>
        /// raises <c>LoadProgress</c> when worker thread reports progress  
        /// raises <c>LoadError</c> / <c>LoadWarning</c> when progress percentage is (+/-)0
        /// </summary>
        /// <param name="sender">System</param>
        /// <param name="e">Arguments</param>
        private void ReportLoadProgress(object sender, ProgressChangedEventArgs e)
        {
            // Progress reports pack three kinds of report into one channel. With no UserState it
            // is plain progress. With a message and a positive percentage it is a warning, and the
            // percentage is the line number. With a message and zero or a negative percentage it
            // is an error, and the line is the negated percentage. For example,
            // ReportProgress(-12, "bad token") raises LoadError(12, "bad token").
            if (e.UserState == null) // if not an error or message
            {
                if (LoadingProgressDelegates != null) // fire event
                {
                    LoadingProgressDelegates(e.ProgressPercentage);
                }
            }
            else if (e.ProgressPercentage > 0)
            {
                if (LoadingWarningDelegates != null) // fire event
                {
                    LoadingWarningDelegates(e.ProgressPercentage, e.UserState as string);
                }
            }
            else
            {
                if (LoadingErrorDelegates != null) // fire event
                {
                    // Negating turns the error encoding back into a positive line number. An error
                    // at line 0 stays 0.
                    LoadingErrorDelegates(-e.ProgressPercentage, e.UserState as string);
                }
            }
        }

        /// <summary>
        /// wrapper for backgroundworker
        ///     runs DB load asynchronously
        /// </summary>
        /// <param name="fileName">database file path</param>
        public void BeginLoad(string fileName)
        {
            // is another load going on?
            if(loadBackgroundWorker.IsBusy) // then fire load complete and report error
            {
                // Runs synchronously on the caller's thread. A percentage of 0 with a message goes
                // down the error path, so LoadError fires with line 0.
                ReportLoadProgress(this, new ProgressChangedEventArgs(0, "Load currently in progress!"));
                // A result of null reaches LoadCompleted as a failure. LoadComplete(false) fires
                // and databaseDict is left untouched, so the caller always gets a completion for
                // every BeginLoad call.
                LoadCompleted(this, new RunWorkerCompletedEventArgs(null,  null, false));
            }
            else  // run background worker
            {
                loadBackgroundWorker.RunWorkerAsync(fileName);
            }
        }

        /// <summary>
        /// handles load using file extension
        ///   preforms three separate functions based on file type
        ///     <list type=bullet>
        ///       <item> deletes the database that match the filepath destroying repeated open databases </item>
        ///       <item> reports/sets an error if the file type is not supported </item>
        ///       <item> or calls a file type specific loader function </item>
        ///     </list>
        /// </summary>
        /// <param name="sender">caller</param>
        /// <param name="e">event arguments (filePath as string)</param>
        private void LoadAsync(object sender, DoWorkEventArgs e)
        {
            // A null result is the failure signal that LoadCompleted checks for. Every path that
            // doesn't produce a Database must leave it null.
            e.Result = null; // initialize result to null

            string filePath = e.Argument as string; // assigning object type to string reference type
            DatabaseFileType fileType;

            foreach(Database d in new List<Database>(databaseDict.Values)) // search the database dictionary for file paths that match the input
            {
                if(d.FilePath == filePath) // has this database already been added load over it
                {
                    // This closes the database stored under its file name, which raises
                    // DatabaseChanged for it before the new load begins. The loop runs over a
                    // copy, since closing changes the dictionary.
                    CloseDatabase(d.FileName);
                }
            }

            try // parse the input file type and go to corresponding secondary load function
            {
                // GetExtension returns the dot, as in ".dbc", so Substring(1) leaves "dbc". The
                // match against the enum names ignores case, so ".DBC" and ".dbc" select the same
                // loader. A path with no extension gives an empty string, Substring(1) throws, and
                // the catch below reports it as unsupported.
                fileType = (DatabaseFileType)Enum.Parse(typeof(DatabaseFileType), Path.GetExtension(filePath).Substring(1), true);
            }
            catch(Exception)
            {
                // Returning with e.Result still null makes LoadCompleted report failure.
                loadBackgroundWorker.ReportProgress(0, "File type not supported!\nUnable to load file.");
                return;
            }

            switch (fileType)
            {

                case DatabaseFileType.UEF:
                    // Each loader runs on the worker thread and reports progress, warnings and
                    // errors through the worker using the sign encoding above. Only the UEF loader
                    // receives SuppressWarnings.
                    e.Result = UEFDatabase.Load(filePath, loadBackgroundWorker, SuppressWarnings);
                    break;

                case DatabaseFileType.DBC:
                    e.Result = DBCDatabase.Load(filePath, loadBackgroundWorker);
                    break;

                default:
                    // This is reached for enum values that parse but have no loader here, such as
                    // KDF. The result stays null.
                    loadBackgroundWorker.ReportProgress(0, "File type not supported!\nUnable to load file.");
                    break;
            } //end switch
        } // end loadAsync

        /// <summary>
        /// wrapper for backgroundworker
        ///     cancels current async load
        /// </summary>
        public void CancelLoad()
        {
            if(loadBackgroundWorker.IsBusy)
            {
                // This only sets CancellationPending. The load stops early only if the format
                // loader polls the worker.
                loadBackgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// stores the loaded database, raises <c>DatabaseChanged</c> for it
        /// and raises <c>LoadComplete</c> with the result
        /// </summary>
        /// <param name="sender">System</param>
        /// <param name="e">Arguments</param>
        private void LoadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any result that is not a Database, including null, counts as failure, as does a
            // loader that threw, whose Result would throw in turn.
            Database loadResult = e.Error == null ? e.Result as Database : null;

            bool success = loadResult != null;

            if (success)
            {
                // Keyed by FileName, not by the full path. Loading a second file with the same
                // name replaces the earlier entry instead of adding another.
                databaseDict[loadResult.FileName] = loadResult;
                // DatabaseChanged fires both when a database is added here and when one is removed
                // in CloseDatabase. Handlers must check isDatabaseOpen to tell which happened.
                RaiseDatabaseChangedEvent(loadResult.FileName);
            }

            if (LoadCompleteDelegates != null)
            {
                LoadCompleteDelegates(success);
            }
        }
        #endregion // LoadMethods

        #region Save Methods
        // raises SaveProgress when worker thread reports progress
        // raises SaveError / SaveWarning when progress percentage is (+/-)0
        private void ReportSaveProgress(object sender, ProgressChangedEventArgs e)
        {
            // Uses the same sign encoding as ReportLoadProgress: null UserState is progress, a
            // positive value is a warning line, and zero or a negative value is an error line.
            if (e.UserState == null)
            {
                if (SavingProgressDelegates != null) // fire event
                {
                    SavingProgressDelegates(e.ProgressPercentage);
                }
            }
            else if (e.ProgressPercentage > 0)
            {
                if (SavingWarningDelegates != null) // fire event
                {
                    SavingWarningDelegates(e.ProgressPercentage, e.UserState as string);
                }
            }
            else
            {
                if (SavingErrorDelegates != null) // fire event
                {
                    SavingErrorDelegates(-e.ProgressPercentage, e.UserState as string);
                }
            }
        }

        public void BeginSave(string fileName)
        {
            if (saveBackgroundWorker.IsBusy) // reentrant
            {
                // Reported on the caller's thread with line 0, followed by a synchronous
                // SaveComplete(false).
                ReportSaveProgress(this, new ProgressChangedEventArgs(0, "Save currently in progress!"));
                SaveCompleted(this, new RunWorkerCompletedEventArgs(null, null, false));
            }
            else
            {
                saveBackgroundWorker.RunWorkerAsync(fileName);
            }
        }

        private void SaveAsync(object sender, DoWorkEventArgs e)
        {
        }

        // raises SaveComplete; saving is not supported, so the result is always unsuccessful
        private void SaveCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (SaveCompleteDelegates != null) // fire event that db is finished saving
            {
                SaveCompleteDelegates(false);
            }
        }
        #endregion // SaveMethods

        #region Convert Methods
        // conversion between database formats is not supported; always returns false
        public static bool ConvertTo(DatabaseFileType _type)
        {
            return false;
        }

        /// <summary>
        /// Closes the database with the requested filename
        /// </summary>
        /// <param name="d">filename</param>
        public void CloseDatabase(string d)
        {
            if (databaseDict.ContainsKey(d))
            {
                databaseDict.Remove(d);
                RaiseDatabaseChangedEvent(d);
            }
        }
        #endregion

        #region Database Methods
        /// <summary>
        /// Returns the status of a given database. Database must match the keys of <c>databaseDict</c>
        /// </summary>
        /// <param name="database"> Keys: Database File Name</param>
        /// <returns></returns>
        public bool isDatabaseOpen(string database)
        {
            return databaseDict.ContainsKey(database);
        }

        /// <summary>
        /// Returns a list of signals given a message CAN ID. Searches all open databases for the CAN ID
        /// </summary>
        /// <param name="msgCANID">unique CAN identifier</param>
        /// <returns>List of Signal objects in the message</returns>
        public List<Signal> getSignals(ulong msgCANID)
        {
            List<Signal> signals = new List<Signal>();
            List<Signal> iterateSignals;

            foreach (Database d in databaseDict.Values)
            {
                iterateSignals = d.getSignals(msgCANID);
                if (iterateSignals != null)
                {
                    signals.AddRange(iterateSignals);
                    // Only the first database that returns a non-empty list is used, in the
                    // dictionary's enumeration order, so signals from different files are never
                    // mixed. A null or empty list moves on to the next database.
                    if (signals.Count > 0) { break; } // only accept signals from the first preferred database
                }
            }
            return signals;
        }

        /// <summary>
        /// Returns the list of multiplexer signals given a Message CAN ID and the first N bytes of message data
        /// </summary>
        /// <param name="msgCANID">unique CAN message identifier</param>
        /// <param name="data">data bytes in string form; space delimited hex string</param>
        /// <returns>List of Signal objects that are multiplexer signals in the message</returns>
        public List<Signal> getMultiplexerSignals(UInt64 msgCANID, string data)
        {
            List<Signal> signals = new List<Signal>();
            List<Signal> iterateSignals;

            foreach (Database d in databaseDict.Values)
            {
                iterateSignals = d.getMultiplexerSignals(msgCANID, data);
                if (iterateSignals != null)
                {
                    signals.AddRange(iterateSignals);
                    // Like getSignals, this stops at the first database with a non-empty result.
                    if (signals.Count > 0) { break; } // only accept signals from the first preferred database
                }
            }

            return signals;
        }

        /// <summary>
        /// Returns the Message Name for the given Message CAN ID. Searches all open Databases.
        /// </summary>
        /// <param name="msgCANID">unique CAN message identifier</param>
        /// <returns></returns>
        public string getMessageName(UInt64 msgCANID)
        {
            
            foreach(Database d in databaseDict.Values)
            {
                if (d.isMessageValid(msgCANID))
                {
                    // Returns the name from the first database in enumeration order that defines
                    // the ID. The result is null when none does.
                    return d.getMessageName(msgCANID);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns whether the given message is defined in any open database.
        /// </summary>
        /// <param name="msgCANID">unique CAN message identifier</param>
        /// <returns></returns>
        public bool isMessageValid(UInt64 msgCANID)
        {
            foreach(Database d in databaseDict.Values)
            {
                if (d.isMessageValid(msgCANID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the multiplex state of the given message. Searches all open databases.
        /// </summary>
        /// <param name="msgCANID">unique CAN message identifier</param>
        /// <returns></returns>
        public Boolean isMultiplexed(UInt64 msgCANID)
        {
            foreach(Database d in databaseDict.Values)
            {
                if (d.isMultiplexed(msgCANID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns an array used to index a specific message or group given its tree path. 
        /// filepath = "Databasename::Node::Node::Node"
        /// filepath = "uef::Message 1::Message 2::Message 3::48417"
        /// returns null if the message is not found
        /// index order is from left to right: { Message|Group, Message, Message}
        /// </summary>
        /// <param name="fullPath">the full path as defined by InstrumentTreeNode.FullPath</param>
        /// <param name="propertyName">the propertyName sent from instrumentpropertygrid.refresh</param>
        /// <param name="index">the index of the property clicked from the parser</param>
        /// <returns></returns>
        public string[] getReferencePath(string fullPath, string propertyName, int index)
        {
            string database;
            // The database name is the text before the first separator, or the whole path when
            // there is none. For example, with "\\", "a.dbc\\Messages\\Engine" gives "a.dbc".
            database = fullPath.Contains(pathSeparator) ? fullPath.Substring(0, fullPath.IndexOf(pathSeparator)) : fullPath;
            
            if(!databaseDict.ContainsKey(database))
                return null;
            
            // The remaining path keeps its leading separator, so "a.dbc\\Messages\\Engine" is
            // passed on as "\\Messages\\Engine".
            return databaseDict[database].getReferencePath(fullPath.Substring(database.Length), propertyName, index);

        }

        public DatabaseFileType getDatabaseType(string database)
        {

            if (!isDatabaseOpen(database))
            {
                // A database that isn't open is reported as KDF.
                return DatabaseFileType.KDF;
            }

            return databaseDict[database].GetFileType();
        }


        public bool getFieldProperties(string fullPath, out List<string> headers, out List<DatabaseValueParser> parsers, out List<List<string>> properties, out List<List<string>> comments)
        {
            // The out parameters must be assigned before the early return. Callers get nulls
            // whenever the result is false.
            headers = null;
            parsers = null;
            properties = null;
            comments = null;
            string database;
            // Splits the database name from the path in the same way as getReferencePath.
            database = fullPath.Contains(pathSeparator) ? fullPath.Substring(0, fullPath.IndexOf(pathSeparator)) : fullPath;

            if (!databaseDict.ContainsKey(database))
                return false;

            return databaseDict[database].getFieldProperties(fullPath.Substring(database.Length), out headers, out parsers, out properties, out comments);

        }


        /// <summary>
        /// Converts a given database path to a tree node structure which can be displayed by the calling function.
        /// </summary>
        /// <param name="d">name of the database to parse</param>
        /// <param name="path">path to the database instance (not including database file name)</param>
        /// <param name="n">current tree node</param>
        /// <param name="imageindex">image index as sent by databasemanager.getDatabaseNodes</param>
        private void addDatabaseNodes(Database d, string path, TreeNode n, int imageindex)
        {
            // Walks the tree depth-first. The recursion ends at paths for which the database
            // reports no expandable fields.
            string[] fields = d.getExpandableFields(path);

            foreach (string f in fields)
            {
                // The known category names set the icon for themselves and everything below them.
                // Any other field inherits its parent's icon through imageindex.
                switch(f){
                    case "Networks": imageindex=0; break;
                    case "ECUs": imageindex=1; break;
                    case "Environment Variables": imageindex=2;  break;
                    case "Network Nodes": imageindex=3; break;
                    case "Messages": imageindex=4; break;
                    case "Signals": imageindex=5; break;
                }
                //this is just a little hack to get the dbc group message icon
                if (f.Length > 5 && f.Substring(0, 6).Equals("VtSig_"))
                    imageindex=8;

                // The name doubles as the node key. n.Nodes[f] returns the first child with that
                // key, so when two siblings share a name, the second one's children are added
                // under the first.
                n.Nodes.Add(f, f, imageindex, imageindex);
                // The child path is built with the database's own separator, which ParthSeparator
                // keeps in step with pathSeparator.
                addDatabaseNodes(d, path + d.PathSeparator + f, n.Nodes[f], imageindex);
            }
            return;
        }

        /// <summary>
        /// Returns a tree structure of open databases.
        /// </summary>
        /// <returns>TreeNode>FileName</returns>
        public TreeNode getDatabaseNodes(string _database)
        {
            // Checked before ContainsKey, which throws on a null key.
            if (_database == null)
                return null;

            if (!databaseDict.ContainsKey(_database))
                return null;
            
            Database d = databaseDict[_database];
            // Image 9 marks the database root. Its children start from index 0 until a category
            // name changes it.
            TreeNode n = new TreeNode(d.FileName, 9, 9);
            
            addDatabaseNodes(d, "", n,0);
            return n;

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            loadBackgroundWorker = new BackgroundWorker();
            saveBackgroundWorker = new BackgroundWorker();
            loadBackgroundWorker.WorkerReportsProgress = true;
            loadBackgroundWorker.WorkerSupportsCancellation = true;
            loadBackgroundWorker.DoWork += new DoWorkEventHandler(LoadAsync);
            loadBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ReportLoadProgress);
            loadBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadCompleted);
            saveBackgroundWorker.WorkerReportsProgress = true;
            saveBackgroundWorker.WorkerSupportsCancellation = true;
            saveBackgroundWorker.DoWork += new DoWorkEventHandler(SaveAsync);
            saveBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ReportSaveProgress);
            saveBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveCompleted);
        }
    }


}
