/*
 * Holds the state of the main monitor window: constant strings for the window title, help and
 * header file names and workspace XML tags, flags and counters that several threads read, lookup
 * tables for devices and firmware, references to the child forms and library objects it drives,
 * and every control on the form. Several flags and arrays are volatile, so each read fetches the
 * latest written value rather than a cached one. The two Windows Forms timers raise their ticks on
 * the UI thread. Every reference field without an initializer starts null; only deviceNames,
 * deviceIDs, screenRows and firmware_lookup are created where declared. Dispose releases the
 * components container and then the base Form.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace SelveDor
{
    public partial class MainForm : System.Windows.Forms.Form {
        // constant string for window title
        private const string WINDOW_TITLE = "GalteMex Monitor 2";
        /// <summary>
        /// Both file names begin with a backslash, so they are path suffixes to append to a
        /// directory string that has no trailing separator, such as applicationDirectory. Passing
        /// one to Path.Combine as the second argument returns it alone, because a leading backslash
        /// makes it a rooted path.
        /// </summary>
        private const string HELP_FILE = "\\SBM2Help.chm";
        private const string CSV_header = "\\SaintHeaders2.csv";

        /// <summary>
        /// Null until assigned, so any path built by concatenating it with HELP_FILE or CSV_header
        /// before then starts with nothing and yields just the suffix.
        /// </summary>
        private string applicationDirectory;
        private string galteMexEngine2Version;
        private string helpFilePath;

        /// <summary>
        /// Members take the values 0, 1 and 2 in declaration order, so a Device that is never
        /// assigned holds All_USB_and_COM.
        /// </summary>
        private enum Device {
            All_USB_and_COM,
            USB,
            COM
        }

        /// <summary>
        /// Volatile makes each single read or write of connected and dirty visible across threads,
        /// but a read-then-write such as "if (!dirty) dirty = true" is still not atomic.
        /// </summary>
        private volatile bool connected;
        private volatile bool dirty;
        /// <summary>
        /// Unlike connected and dirty, paused is not volatile, so the field gives no cross-thread
        /// visibility guarantee; a value written off the UI thread may not be seen promptly by
        /// another thread.
        /// </summary>
        private bool paused;
        public bool TimeStamped;

        /// <summary>
        /// Has no initializer, unlike the two maps below, so it stays null until assigned and a
        /// lookup before then throws NullReferenceException.
        /// </summary>
        private Dictionary<byte, HeaderType> HeaderBusType;
        /// <summary>
        /// deviceNames and deviceIDs map in opposite directions (int to string and string to int),
        /// and nothing in these declarations keeps them in step; Dictionary.Add throws on a
        /// duplicate key while the indexer overwrites, and neither map is safe for concurrent
        /// writers.
        /// </summary>
        private Dictionary<int, string> deviceNames = new Dictionary<int, string>();
        private Dictionary<string, int> deviceIDs = new Dictionary<string, int>();
        /// <summary>
        /// System.Windows.Forms.Timer raises Tick on the UI thread, so handlers for both timers may
        /// touch controls directly, but a long handler delays painting and input.
        /// </summary>
        private System.Windows.Forms.Timer isConnectedTimer;
        private System.Windows.Forms.Timer setRowTimer;

        /// <summary>
        /// Starts at 0; in an unchecked context an increment past ulong.MaxValue wraps to 0 without
        /// an error.
        /// </summary>
        private ulong messageNum;

        /// <summary>
        /// Until it is first assigned, this holds Raw, because an enum field starts at 0 and
        /// Raw is the first member of Display.
        /// </summary>
        private Display currentDisplay;

        //holds the LastRelTimeStamps for each Device ID
        private volatile UInt16[] LastRelTimeStamps;
        //holds the Last Computer times for each bus type
        private volatile DateTime[] LastAbsTimeStamps;
        /// <summary>
        /// Volatile int, so a plain read sees the latest stored count, but an increment still needs
        /// Interlocked to be atomic.
        /// </summary>
        private volatile int numOfDevices;
        private int numOfRows;
        // The rows last put on screen while live, in grid order.
        private string[][] screenRows = new string[0][];

        //Firmware build lookup and the handle used to wait for the firmware reply.
        private Dictionary<string, string> firmware_lookup = new Dictionary<string, string>();
        /// <summary>
        /// Null until created, so calling WaitOne or Set on it before then throws
        /// NullReferenceException.
        /// </summary>
        private EventWaitHandle GetFirmwareEvent;

        //
        // <variables purpose> Splash Screen
        // Declares a new instance of the splash screen.
        private Splash splash;

        /// <summary>
        /// The three default configuration names are wrapped in angle brackets and are distinct
        /// strings.
        /// </summary>
        private const string DEFAULT_CONFIG = "<All Open Devices>";
        private const string DEFAULT_CONFIG_USB = "<USB>";
        private const string DEFAULT_CONFIG_COM = "<COM>";

        // These are strings that represent specific Workspace File XML tags
        private const string WRK_host = "HOST";
        /// <summary>
        /// Const strings are copied into every place that uses them, and XML names are
        /// case-sensitive, so changing a value changes the tag written and the tag expected on
        /// reading, and a workspace file written with the earlier value will no longer match.
        /// </summary>
        private const string WRK_port = "PORT";
        private const string WRK_font = "FONT";
        private const string WRK_fgColor = "FG_COLOR";
        private const string WRK_bgColor = "BG_COLOR";
        private const string WRK_msgBuffer = "MSG_BUFFER";
        private const string WRK_refreshRate = "REFRESH_RATE";
        private const string WRK_bytesPerLine = "BYTES_PER_LINE";
        private const string WRK_logBuffer = "LOG_BUFFER";
        private const string WRK_logFlushTime = "LOG_FLUSH_TIME";
        /// <summary>
        /// There are ten COL_ tags, matching one-for-one and in the same order the ten grid column
        /// fields MsgNum through Ascii declared near the end of the class.
        /// </summary>
        private const string WRK_colMsgNum = "COL_MSGNUM";
        private const string WRK_colPort = "COL_PORT";
        private const string WRK_colTxRx = "COL_TXRX";
        private const string WRK_colBus = "COL_BUS";
        private const string WRK_colRelTS = "COL_RELTS";
        private const string WRK_colAbsTS = "COL_ABSTS";
        private const string WRK_colRaw = "COL_RAW";
        private const string WRK_colDecode = "COL_DECODE";
        private const string WRK_colShort = "COL_SHORT";
        private const string WRK_colAscii = "COL_ASCII";
        private const string WRK_perPath = "PER_PATH";
        private const string WRK_filPath = "FIL_PATH";
        private const string WRK_emuPath = "EMU_PATH";
        private const string WRK_grpPath = "GRP_PATH";
        private const string WRK_sentMessages = "SENT_MESSAGES";
        /// <summary>
        /// MSG_FILES and MSG_FILE differ only by the final S; every tag value here is distinct, and
        /// they must stay distinct so two settings never share one element.
        /// </summary>
        private const string WRK_messageFiles = "MSG_FILES";
        private const string WRK_colorFilters = "COLOR_FILTERS";
        private const string WRK_displayMode = "DISPLAY_MODE";
        private const string WRK_msgFile = "MSG_FILE";
        private const string WRK_splitterDistance = "SPLITTER_DISTANCE";
        private const string WRK_windowBounds = "WINDOW_BOUNDS";
        private const string WRK_windowState = "WINDOW_STATE";

        // This is an array the specific XML tags for reording columns
        private string[] WYSIWYG_ColumnOrder;

        //
        //Declares the forms that are utilized by this program
        public frmDatabaseTreeView databaseView;
        /// <summary>
        /// Each child form reference is null until that form is created, so code that shows or
        /// updates one must check or create it first.
        /// </summary>
        private Options options;
        private WatchWindow watchWindow;
        private ColorFilters colorFilters;
        private PeriodicMessages periodicMessages;
        private Emulation emulation;
        private Filters filters;
        private SendMessage sendMessage;
        private TriggeredLogging triggeredLogging;
        private DefinitionFile definitionFile;
        private ScriptFile scriptFile;
        private AutomationServer automationServer;
        private AboutBox aboutBox;
        private GroupFile groupFile;
        private LogFileComment logFileComment;
        private MessageRecurrenceWatch messageRecurrenceWatch;
        private FindMessage findMessage;

        //
        //Objects from Library
        private User_Decode userDecode;
        /// <summary>
        /// Null until assigned, like every library object here.
        /// </summary>
        private Decoder decoder;
        private Logger logger;

        //
        //Declaration for the container of the messages. 
        //      MessageList is a type defined in MessageList.cs
        private MessageList messageList;
        /// <summary>
        /// Same type as messageList but a separate reference; the two may point at different
        /// instances, so an update through one is seen through the other only if they share an
        /// object.
        /// </summary>
        private MessageList Fixed_Message;

        //direct bool to answer if message has to be watched
        private bool Watch_Message;
        //Various declared variables that are used during programruntime
        private int x;
        /// <summary>
        /// These are instance fields, not locals, so their values persist between calls and are
        /// shared by every method that touches them; each starts at 0 or false, and one use can see
        /// the values left by another.
        /// </summary>
        private int limit;
        private int total;
        private int len;
        /// <summary>
        /// Starts false like every bool field here.
        /// </summary>
        private bool If_15765;
        private int index_for15765;
        private int tmp_time;
        private int timestamp;
        private int currentstamp;
        /// <summary>
        /// Ten scratch fields from x to prevstamp; a method that assigns them and then calls
        /// another method that does the same will see its values overwritten.
        /// </summary>
        private int prevstamp;

        //
        //Delclaring SBE2Connection instance, which is the, connection to the GalteMex Server
        private SBE2ConnectionWrapper.SBE2Connection SBE2Connect;

        //
        //Boolean's that tell the program if the header that was just recieved or resquested to send is an 11-bit CAN header.
        private bool Eleven_bit;

        // <summary> 
        //Clean up any resources being used.
        // </summary>
        protected override void Dispose( bool disposing ) {
            // disposing is true when called through Dispose() and false when called from the
            // finalizer; managed components are released only in the first case, and the null
            // check covers a form whose container was never created.
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            // The base call runs whatever disposing is, so the Form always releases its own window
            // handle and resources.
            base.Dispose( disposing );
        }

        // Bool that tracks whether this application has recieved the first message from the server or not.  This is used to determine whether
        //we need to re-arange the TimeStamped rows or not
        private volatile bool[] recievedFirstMessage;
        public bool MessageInList;
        private bool scalingDisplayed;


        //
        // <structure purpose> Config
        // This list stores the configuration XML elements that are
        //      saved to the Workspace File
        //
        private List<Config> configs;
        /// <summary>
        /// Both bools start false and the config reference starts null, so a currentConfig of null
        /// means no configuration has been chosen yet.
        /// </summary>
        private bool keepDropDownOpen;
        private Config currentConfig;
        private bool currentConfigDirty;

        //
        // <object purpose> Holds the singleton object for MainForm
        //
        private static MainForm singleton;

        //
        //Work variables
        private bool renamingErrorBox;
        /// <summary>
        /// These work flags start false.
        /// </summary>
        private bool lineSeparatorClicked;
        private bool configDirtyWarningBox;

        //
        //Components and controls of the form
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.DataGridView messageView;
        private System.Windows.Forms.ListBox messageFileView;
        private System.Windows.Forms.ContextMenuStrip messageViewContextMenu;
        private System.Windows.Forms.ToolStripMenuItem messageView_copySelection;
        private System.Windows.Forms.OpenFileDialog openMessageFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem clearDisplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseResumeDisplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rawToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem decodeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shortToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip messageFileViewContextMenu;
        private System.Windows.Forms.ToolStripMenuItem loadMessageFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMessageFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem notepadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem visibleColumnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem msgNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem portToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transmitRecieveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem busTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem relativeTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem absoluteTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rawDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem decodeDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shortDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem hideAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMessageToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog loadWorkspaceFileDlg;
        private System.Windows.Forms.SaveFileDialog saveWorkspaceFileDlg;
        private System.Windows.Forms.SaveFileDialog saveLogFileDlg;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.ToolStripMenuItem messageFileView_copySelection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.OpenFileDialog loadGroupFileDlg;
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// Public, like TimeStamped, MessageInList and databaseView, so code outside the form can
        /// reach it directly.
        /// </summary>
        public MenuStripEx MENU;
        private System.Windows.Forms.ToolStripMenuItem MENU_FILE;
        private System.Windows.Forms.ToolStripMenuItem MENU_FILE_saveBufferToFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem MENU_FILE_loadWorkspaceFile;
        private System.Windows.Forms.ToolStripMenuItem MENU_FILE_saveWorkspaceFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem recentMessageFiles;
        private System.Windows.Forms.ToolStripMenuItem recentFile1;
        private System.Windows.Forms.ToolStripMenuItem recentFile2;
        private System.Windows.Forms.ToolStripMenuItem recentFile3;
        private System.Windows.Forms.ToolStripMenuItem recentFile4;
        private System.Windows.Forms.ToolStripMenuItem recentFile5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        private System.Windows.Forms.ToolStripMenuItem MENU_FILE_exit;
        private System.Windows.Forms.ToolStripMenuItem MENU_VIEW;
        private System.Windows.Forms.ToolStripMenuItem MENU_VIEW_toolbar;
        private System.Windows.Forms.ToolStripMenuItem MENU_VIEW_statusbar;
        private System.Windows.Forms.ToolStripMenuItem MENU_VIEW_messageFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem MENU_VIEW_options;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE_can;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE_can_standard;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE_can_11bitGMLAN;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE_can_29bitGMLAN;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE_keyword2000;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE_keyword2000_standard;
        private System.Windows.Forms.ToolStripMenuItem MENU_DECODE_keyword2000_ford9141;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_pauseResume;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_clear;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_mode;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_mode_raw;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_mode_decode;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_mode_short;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_colorFilters;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG_rawData;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG_decodeData;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG_shortData;
        private System.Windows.Forms.ToolStripMenuItem MENU_CONFIGURATION;
        private System.Windows.Forms.ToolStripMenuItem MENU_CONFIGURATION_reset;
        private System.Windows.Forms.ToolStripMenuItem MENU_CONFIGURATION_getVersion;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        private System.Windows.Forms.ToolStripMenuItem MENU_CONFIGURATION_timeStamp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripMenuItem MENU_CONFIGURATION_echoTransmit;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_sendMessage;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_messageFile;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_groupFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_periodicMessage;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_filter;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_emulation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_definitionFile;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_triggeredLogging;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_watchWindow;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_messageRecurrenceWatch;
        private System.Windows.Forms.ToolStripMenuItem MENU_SERVER;
        private System.Windows.Forms.ToolStripMenuItem MENU_HELP;
        private System.Windows.Forms.ToolStripMenuItem MENU_HELP_help;
        private System.Windows.Forms.ToolStripMenuItem MENU_HELP_aboutSaintMonitor3;
        private ToolStripEx TSB;
        private System.Windows.Forms.ToolStripButton TSB_saveBuffer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator27;
        private System.Windows.Forms.ToolStripButton TSB_clearDisplay;
        private System.Windows.Forms.ToolStripButton TSB_pauseResume;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton TSB_sendMessage;
        private System.Windows.Forms.ToolStripButton TSB_messageFile;
        private System.Windows.Forms.ToolStripButton TSB_groupFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton TSB_periodicMessages;
        private System.Windows.Forms.ToolStripButton TSB_filters;
        private System.Windows.Forms.ToolStripButton TSB_emulation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton TSB_definitionFile;
        private System.Windows.Forms.ToolStripButton TSB_triggeredLogging;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator26;
        private System.Windows.Forms.ToolStripButton TSB_displayMode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
        private System.Windows.Forms.ToolStripButton TSB_options;
        /// <summary>
        /// TEST is a second tool strip of ToolStripEx, separate from TSB, holding the TEST_ buttons
        /// and text box below.
        /// </summary>
        private ToolStripEx TEST;
        private System.Windows.Forms.ToolStripButton TEST_setRowTimer;
        private System.Windows.Forms.ToolStripButton TEST_virtualMode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        /// <summary>
        /// ToolStripTextBox.Text is a string, so any number typed here must be parsed before use
        /// and may not parse.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox TEST_msgPerSec;
        private System.Windows.Forms.ToolStripButton TEST_testButton1;
        private System.Windows.Forms.ToolStripButton TEST_testButton2;
        private System.Windows.Forms.ToolStripButton TEST_testButton3;
        private StatusStripEx STATUSBAR;
        private System.Windows.Forms.ToolStripDropDownButton STATUSBAR_TxDevices;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton STATUSBAR_RxDevices;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripStatusLabel STATUSBAR_scrollPause;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripStatusLabel STATUSBAR_logging;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripStatusLabel STATUSBAR_displayMode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripStatusLabel STATUSBAR_filters;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator28;
        private System.Windows.Forms.ToolStripButton TSB_findMessage;
        private System.Windows.Forms.ToolStripMenuItem MENU_VIEW_search;
        private System.Windows.Forms.ToolStripMenuItem MENU_DISPLAY_mode_ascii;
        private System.Windows.Forms.ToolStripMenuItem asciiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asciiDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG_asciiData;
        private System.Windows.Forms.ToolStripButton TSB_connectLocal;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG_WYSIWYG;
        private System.Windows.Forms.ToolStripDropDownButton STATUSBAR_ConfigTxRx;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator29;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator30;
        private System.Windows.Forms.ToolStripMenuItem saveChangesToCurrentConfigToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsNewConfigToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip configsContextMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteConfigToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameConfigToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripStatusLabel STATUSBAR_messageFile;
        private System.Windows.Forms.ToolTip tipInvalidCharacters;
        private System.Windows.Forms.ToolStripButton TSB_scriptFile;
        private System.Windows.Forms.ToolStripMenuItem MENU_MESSAGE_scriptFile;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.OpenFileDialog loadLogFileDlg;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator31;
        private System.Windows.Forms.ToolStripMenuItem loadRawLogFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator32;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG_EnableMultiFileLogging;
        private System.Windows.Forms.ToolStripMenuItem MENU_LOG_EnableLogDecimination;
        private System.Windows.Forms.ToolStripMenuItem watchMessageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem watchMessagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadDatabaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scalingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scaleDataToolStripMenuItem;
        /// <summary>
        /// These ten DataGridViewTextBoxColumn fields follow the same order as the COL_ workspace
        /// tags and the ten visible-column menu items msgNumber through shortData, with asciiData
        /// declared separately.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn MsgNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn Port;
        private System.Windows.Forms.DataGridViewTextBoxColumn TxRx;
        private System.Windows.Forms.DataGridViewTextBoxColumn Bus;
        private System.Windows.Forms.DataGridViewTextBoxColumn RelTS;
        private System.Windows.Forms.DataGridViewTextBoxColumn AbsTS;
        private System.Windows.Forms.DataGridViewTextBoxColumn Raw;
        private System.Windows.Forms.DataGridViewTextBoxColumn Decode;
        private System.Windows.Forms.DataGridViewTextBoxColumn Short;
        private System.Windows.Forms.DataGridViewTextBoxColumn Ascii;
        private System.Windows.Forms.ToolStripMenuItem scalingOptionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scalingEnableToolStripMenuItem;
    }
}
