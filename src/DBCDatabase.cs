/*
 * Parses a CAN .dbc file into nodes, messages keyed by their 29-bit ID, and the signals each
 * message owns. It then answers the database view's tree and grid queries and the signal lookups
 * for received frames. Load reads the file on a background worker, joins multi-line comments and
 * passes each line to parseLine, which picks a regex by the leading keyword. SG_ lines attach to
 * the message of the last BO_ line, while VAL_, CM_ and SIG_VALTYPE_ lines find their target by ID
 * and name, so they only work after the definitions they refer to. The private table method builds
 * the rows that getFieldProperties and getReferencePath share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;

namespace SelveDor
{
    /// <summary>
    /// A database read from a .dbc file: its network nodes (BU_), messages (BO_) with their
    /// signals (SG_), value tables (VAL_), float signal types (SIG_VALTYPE_) and comments (CM_).
    /// Other keywords are skipped. The tree is "Network Nodes", "Messages" with their signals, and
    /// "Signals"; a category lists all its rows and a named node just its own.
    /// </summary>
    public class DBCDatabase : Database
    {
        /// <summary>
        /// These names are both the tree's top-level nodes and the first segment of every path the
        /// lookups below accept.
        /// </summary>
        private const string NODES = "Network Nodes";
        private const string MESSAGES = "Messages";
        private const string SIGNALS = "Signals";
        /// <summary>
        /// Used as column headers and also to recognise the columns that refer to another node, in
        /// getFieldProperties and getReferencePath.
        /// </summary>
        private const string TRANSMITTER = "Transmitter";
        private const string MESSAGE = "Message";
        private static readonly string[] NODE_HEADERS = { "Name" };
        private static readonly string[] MESSAGE_HEADERS = { "Name", "ID", "DLC", TRANSMITTER, "Multiplexed" };
        private static readonly string[] SIGNAL_HEADERS = { "Name", MESSAGE, "Start Bit", "Size", "Byte Order", "Value Type", "Factor", "Offset", "Minimum", "Maximum", "Unit", "Multiplexer", "Receivers", "Values" };

        /// <summary>
        /// A loose number pattern that accepts forms like -0.5 and 1e3; the matched text is passed
        /// on to DBCSignal as it is.
        /// </summary>
        private const string NUMBER = @"([-+0-9.eE]+)";
        private static readonly Regex BU = new Regex(@"^BU_\s*:(.*)$");
        private static readonly Regex BO = new Regex(@"^BO_\s+(\d{1,10})\s+(\w+)\s*:\s*(\d+)\s+(\w+)$");
        /// <summary>
        /// For SG_ Speed m3 : 8|16@1+ (0.1,0) [0|6553.5] "km/h" A,B the groups are: name Speed,
        /// multiplexer m3, start bit 8, size 16, byte order 1, sign +, factor 0.1, offset 0, range
        /// 0 to 6553.5, unit km/h and receivers A,B. The multiplexer part may be absent, M for the
        /// multiplexer signal, or m with a number.
        /// </summary>
        private static readonly Regex SG = new Regex(@"^SG_\s+(\w+)\s+(M|m\d+)?\s*:\s*(\d+)\|(\d+)@([01])([+-])\s*\(" + NUMBER + "," + NUMBER + @"\)\s*\[" + NUMBER + @"\|" + NUMBER + @"\]\s*""([^""]*)""\s*(.*)$");
        /// <summary>
        /// Group 3 captures the whole run of value and quoted-text pairs, which VAL_PAIR then picks
        /// apart one by one; the line must end in ';'.
        /// </summary>
        private static readonly Regex VAL = new Regex(@"^VAL_\s+(\d{1,10})\s+(\w+)((\s+-?\d{1,10}\s+""[^""]*"")*)\s*;$");
        private static readonly Regex VAL_PAIR = new Regex(@"(-?\d+)\s+""([^""]*)""");
        /// <summary>
        /// Groups 1 to 4 name the target: a node name, a message ID, or a message ID plus a signal
        /// name. With none of them, the comment is for the whole network.
        /// </summary>
        private static readonly Regex CM = new Regex(@"^CM_\s+(?:BU_\s+(\w+)\s+|BO_\s+(\d{1,10})\s+|SG_\s+(\d{1,10})\s+(\w+)\s+)?""([^""]*)""\s*;$");
        private static readonly Regex VALTYPE = new Regex(@"^SIG_VALTYPE_\s+(\d{1,10})\s+(\w+)\s*:?\s*([12])\s*;$");

        private class DBCMessage
        {
            public ulong id;
            public string name;
            public string dlc;
            public string transmitter;
            public string comment;
            public List<DBCSignal> signals = new List<DBCSignal>();
        }

        private List<string> nodes = new List<string>();
        private Dictionary<string, string> nodeComments = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the message ID after masking to 29 bits.
        /// </summary>
        private Dictionary<ulong, DBCMessage> messages = new Dictionary<ulong, DBCMessage>();
        private DBCMessage current;     // the message the SG_ lines being read belong to

        public DBCDatabase(string _filename) : base(_filename)
        {
        }

        /// <summary>
        /// Reads the file on the worker's thread. A malformed line is reported as an error with
        /// its line number and skipped; a reference to an unknown message or signal is a warning.
        /// </summary>
        public static Database Load(string filePath, BackgroundWorker worker)
        {
            DBCDatabase db = new DBCDatabase(filePath);
            StreamReader reader;
            long fileSize;
            long progressMarker = 0;
            int lastProgress = -1;
            int lines = 0;
            string line, next;

            try
            {
                fileSize = new FileInfo(filePath).Length;
                reader = File.OpenText(filePath);
            }
            catch (Exception e)
            {
                // Results share ReportProgress: an open failure sends 0 with its message,
                // cancellation and malformed lines send a negated line number, and unknown
                // references send a positive one.
                worker.ReportProgress(0, e.Message);
                return null;
            }

            using (reader)
            {
                while ((line = reader.ReadLine()) != null)
                {
                    if (worker.CancellationPending)
                    {
                        worker.ReportProgress(-lines, "Load cancelled.");
                        return null;
                    }

                    // As in the UEF loader, progress is the share of characters read so far.
                    int progress = (int)((progressMarker * 100) / fileSize);
                    // An empty file never reaches this line, so fileSize is never zero here. Line
                    // breaks are not counted, so the figure stays below 100, and it is reported at
                    // most once per percent.
                    if (progress != lastProgress)
                    {
                        worker.ReportProgress(progress);
                        lastProgress = progress;
                    }
                    progressMarker += line.Length;
                    // first keeps the number of the line a statement starts on, so messages about
                    // a comment joined from several lines point at its start.
                    int first = ++lines;
                    line = line.Trim();

                    // A comment's quoted text may run over several lines, up to the closing ';'.
                    while (line.StartsWith("CM_") && !line.EndsWith(";") && (next = reader.ReadLine()) != null)
                    {
                        lines++;
                        progressMarker += next.Length;
                        // The joined lines keep a line break between them, and the comment's
                        // captured text keeps it too.
                        line = (line + "\n" + next).Trim();
                    }
                    db.parseLine(line, first, worker);
                }
            }
            return db;
        }

        private void parseLine(string line, int lineNumber, BackgroundWorker worker)
        {
            // A line not starting with a word character, such as a blank one, gives an empty
            // keyword. It goes to default, with every keyword not handled here, and is ignored.
            string keyword = Regex.Match(line, @"^\w+").Value;
            Match m;
            DBCSignal s;

            switch (keyword)
            {
                case "BU_":
                    m = BU.Match(line);
                    if (m.Success)
                    {
                        // Node names are separated by spaces or tabs; a repeated BU_ line or name
                        // adds them again.
                        nodes.AddRange(m.Groups[1].Value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                        return;
                    }
                    break;
                case "BO_":
                    m = BO.Match(line);
                    if (m.Success)
                    {
                        current = new DBCMessage();
                        // An extended ID is written with bit 31 set.
                        current.id = ulong.Parse(m.Groups[1].Value) & 0x1FFFFFFF;
                        current.name = m.Groups[2].Value;
                        current.dlc = m.Groups[3].Value;
                        current.transmitter = m.Groups[4].Value;
                        // For BO_ 2147484000 M: 8 N the mask leaves 352, so the message is stored
                        // under 352 and shown as $160. A later BO_ with the same ID replaces it
                        // and receives the SG_ lines that follow.
                        messages[current.id] = current;
                        return;
                    }
                    break;
                case "SG_":
                    m = SG.Match(line);
                    // An SG_ line before any BO_ line has no message to join and is reported as
                    // malformed.
                    if (m.Success && current != null)
                    {
                        string mux = m.Groups[2].Value;
                        // The indicator is 'M', 'm', or a space when absent. The multiplexer text
                        // is the number after m (3 for m3), M itself, or empty. Receivers may be
                        // split by commas or spaces.
                        current.signals.Add(new DBCSignal(m.Groups[1].Value, mux.Length > 0 ? mux[0] : ' ', mux.StartsWith("m") ? mux.Substring(1) : mux,
                            m.Groups[3].Value, m.Groups[4].Value, m.Groups[5].Value, m.Groups[6].Value, m.Groups[7].Value, m.Groups[8].Value,
                            m.Groups[9].Value, m.Groups[10].Value, m.Groups[11].Value,
                            m.Groups[12].Value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries), current.transmitter));
                        return;
                    }
                    break;
                case "VAL_":
                    m = VAL.Match(line);
                    if (m.Success)
                    {
                        s = findSignal(m.Groups[1].Value, m.Groups[2].Value);
                        if (s != null)
                        {
                            // Keys take the "$" hex form that Signal.ToEng looks up, so 10 is "$A", and
                            // 32 bits wide, so 4294967295 and -1 are both "$FFFFFFFF".
                            s.values = new Dictionary<string, string>();
                            // A second VAL_ line for the same signal replaces its table, and a
                            // value repeated within one line keeps its last text.
                            foreach (Match pair in VAL_PAIR.Matches(m.Groups[3].Value))
                            {
                                s.values["$" + ((uint)long.Parse(pair.Groups[1].Value)).ToString("X")] = pair.Groups[2].Value;
                            }
                        }
                        else
                        {
                            // A missing target is only a warning, so the method returns without
                            // the malformed report below.
                            worker.ReportProgress(lineNumber, "No signal " + m.Groups[2].Value + " in message " + m.Groups[1].Value);
                        }
                        return;
                    }
                    break;
                case "CM_":
                    m = CM.Match(line);
                    if (m.Success)
                    {
                        string comment = m.Groups[5].Value;
                        // A comment for the whole network matches but none of these branches takes
                        // it, so it is stored nowhere and raises no warning.
                        if (m.Groups[1].Success)
                        {
                            nodeComments[m.Groups[1].Value] = comment;
                        }
                        else if (m.Groups[2].Success && findMessage(m.Groups[2].Value) != null)
                        {
                            findMessage(m.Groups[2].Value).comment = comment;
                        }
                        else if (m.Groups[3].Success && findSignal(m.Groups[3].Value, m.Groups[4].Value) != null)
                        {
                            findSignal(m.Groups[3].Value, m.Groups[4].Value).comment = comment;
                        }
                        else if (m.Groups[2].Success || m.Groups[3].Success)
                        {
                            worker.ReportProgress(lineNumber, "Comment for an unknown message or signal");
                        }
                        return;
                    }
                    break;
                case "SIG_VALTYPE_":
                    m = VALTYPE.Match(line);
                    if (m.Success)
                    {
                        s = findSignal(m.Groups[1].Value, m.Groups[2].Value);
                        if (s != null)
                        {
                            s.setType(m.Groups[3].Value == "1" ? DatabaseSignalType.SFP : DatabaseSignalType.DFP);
                        }
                        else
                        {
                            worker.ReportProgress(lineNumber, "No signal " + m.Groups[2].Value + " in message " + m.Groups[1].Value);
                        }
                        return;
                    }
                    break;
                default:
                    return;
            }
            // Reached only when a handled keyword's regex fails or an SG_ line has no message; the
            // negated line number marks it as an error.
            worker.ReportProgress(-lineNumber, "Malformed " + keyword + " line: " + line);
        }

        private DBCMessage findMessage(string id)
        {
            DBCMessage m;
            // Uses the same mask as BO_, so a CM_ or VAL_ line may name a message by its ID with
            // bit 31 set.
            messages.TryGetValue(ulong.Parse(id) & 0x1FFFFFFF, out m);
            return m;
        }

        private DBCSignal findSignal(string id, string name)
        {
            DBCMessage m = findMessage(id);
            // The first signal of that message with that name; null when either is missing.
            return m == null ? null : m.signals.Find(s => s.signalName == name);
        }

        private static Signal toSignal(DBCSignal s)
        {
            // A signal with a value table uses the Signal constructor that takes the table instead
            // of a type and range.
            if (s.values != null)
            {
                return new Signal(s.signalName, s.values, s.factor, (float)s.offset, s.start, s.signal_size, s.unit, s.byte_order, s.comment, s.longname);
            }
            return new Signal(s.signalName, s.type, (float)s.minimum, (float)s.maximum, s.factor, (float)s.offset, s.start, s.signal_size, s.unit, s.byte_order, s.comment, s.longname);
        }

        private static void addRow(List<List<string>> rows, List<List<string>> comments, string comment, params string[] row)
        {
            // The comment goes with the first cell, the name.
            string[] rowComments = new string[row.Length];
            // The other cells' comments stay null, so comments keeps the same shape as rows.
            rowComments[0] = comment;
            rows.Add(new List<string>(row));
            comments.Add(new List<string>(rowComments));
        }

        /// <summary>
        /// The rows shown for a path: nodes, messages or signals, all of a category or the one
        /// the last segment names.
        /// </summary>
        private bool table(string[] path, out string[] headers, out List<List<string>> rows, out List<List<string>> comments)
        {
            headers = null;
            rows = new List<List<string>>();
            comments = new List<List<string>>();
            string name = path.Length > 1 ? path[path.Length - 1] : null;
            string comment;

            // Valid paths are Network Nodes or Signals with at most a name, and Messages with at
            // most a message and a signal name. An unknown first segment leaves headers null and
            // returns false.
            if (path.Length == 0 || path.Length > 3)
            {
                return false;
            }

            if (path[0] == NODES && path.Length < 3)
            {
                headers = NODE_HEADERS;
                foreach (string n in nodes)
                {
                    if (name == null || n == name)
                    {
                        nodeComments.TryGetValue(n, out comment);
                        addRow(rows, comments, comment, n);
                    }
                }
            }
            else if (path[0] == MESSAGES && path.Length < 3)
            {
                headers = MESSAGE_HEADERS;
                foreach (DBCMessage m in messages.Values)
                {
                    if (name == null || m.name == name)
                    {
                        // The ID is listed in hex after '$', and Multiplexed reads True or False.
                        addRow(rows, comments, m.comment, m.name, "$" + m.id.ToString("X"), m.dlc, m.transmitter, isMultiplexed(m.id).ToString());
                    }
                }
            }
            else if ((path[0] == SIGNALS && path.Length < 3) || path[0] == MESSAGES)
            {
                // Three-segment Messages paths land here too. ["Messages", "M1", "Speed"] gives
                // the row of Speed in M1, while ["Signals", "Speed"] gives one row for each
                // message that has a signal of that name.
                headers = SIGNAL_HEADERS;
                foreach (DBCMessage m in messages.Values)
                {
                    foreach (DBCSignal s in m.signals)
                    {
                        if ((path[0] == SIGNALS || m.name == path[1]) && (name == null || s.signalName == name))
                        {
                            List<string> values = new List<string>();
                            if (s.values != null)
                            {
                                foreach (KeyValuePair<string, string> v in s.values)
                                {
                                    values.Add(v.Key + " = " + v.Value);
                                }
                            }
                            // The Multiplexer cell shows m3, M or nothing, and Values lists "$1 =
                            // R" style pairs joined by commas.
                            addRow(rows, comments, s.comment, s.signalName, m.name, s.start.ToString(), s.signal_size.ToString(), s.byte_order.ToString(), s.value_type,
                                s.factor.ToString(), s.offset.ToString(), s.minimum.ToString(), s.maximum.ToString(), s.unit,
                                (s.multiplexer_indicator == 'm' ? "m" : "") + s.multiplexer, string.Join(",", s.receivers), string.Join(", ", values.ToArray()));
                        }
                    }
                }
            }
            return headers != null;
        }

        public override DatabaseFileType GetFileType()
        {
            return DatabaseFileType.DBC;
        }

        /// <summary>
        /// Every column reads any value. Transmitter refers to a network node and Message to a
        /// message.
        /// </summary>
        public override bool getFieldProperties(string[] path, out List<string> headers, out List<DatabaseValueParser> parsers, out List<List<string>> properties, out List<List<string>> comments)
        {
            string[] hs;
            bool found = table(path, out hs, out properties, out comments);
            // A path with no table gives empty headers and parsers, leaves the lists from table
            // empty, and returns false.
            headers = new List<string>(hs ?? new string[0]);
            parsers = new List<DatabaseValueParser>();
            foreach (string h in headers)
            {
                // Only the Transmitter and Message columns are marked as references, which
                // getReferencePath can follow.
                parsers.Add(new DatabaseValueParser() { isRef = (h == TRANSMITTER || h == MESSAGE) });
            }
            return found;
        }

        public override string[] getExpandableFields(string[] path)
        {
            if (path.Length == 0)
            {
                return new string[] { NODES, MESSAGES, SIGNALS };
            }

            List<string> fields = new List<string>();
            if (path.Length == 1 && path[0] == NODES)
            {
                // Signal names under Signals come from every message in turn, so a name used in
                // two messages is listed twice. Any other path gives an empty array.
                fields.AddRange(nodes);
            }
            foreach (DBCMessage m in messages.Values)
            {
                if (path.Length == 1 && path[0] == MESSAGES)
                {
                    fields.Add(m.name);
                }
                foreach (DBCSignal s in m.signals)
                {
                    if ((path.Length == 1 && path[0] == SIGNALS) || (path.Length == 2 && path[0] == MESSAGES && path[1] == m.name))
                    {
                        fields.Add(s.signalName);
                    }
                }
            }
            return fields.ToArray();
        }

        public override bool isMultiplexed(ulong msgCANID)
        {
            DBCMessage m;
            // A message counts as multiplexed when one of its signals is the M signal; an ID not
            // in the database does not.
            return messages.TryGetValue(msgCANID, out m) && m.signals.Exists(s => s.multiplexer_indicator == 'M');
        }

        public override List<Signal> getSignals(ulong msgCANID)
        {
            List<Signal> signals = new List<Signal>();
            DBCMessage m;
            if (messages.TryGetValue(msgCANID, out m))
            {
                foreach (DBCSignal s in m.signals)
                {
                    signals.Add(toSignal(s));
                }
            }
            return signals;
        }

        /// <summary>
        /// The signals a frame with this data carries: those not multiplexed, and those whose
        /// multiplexer value is the one the multiplexer signal holds in the data.
        /// </summary>
        public override List<Signal> getMultiplexerSignals(ulong msgCANID, string data)
        {
            List<Signal> signals = new List<Signal>();
            DBCMessage m;
            if (messages.TryGetValue(msgCANID, out m))
            {
                DBCSignal mux = m.signals.Find(s => s.multiplexer_indicator == 'M');
                // The multiplexer's raw value is compared as text with the number after each m. A
                // frame whose multiplexer holds 3 therefore carries the m3 signals, the M signal
                // itself and all plain signals.
                string value = mux == null ? null : toSignal(mux).getRawValue(data);
                foreach (DBCSignal s in m.signals)
                {
                    if (s.multiplexer_indicator != 'm' || s.multiplexer == value)
                    {
                        signals.Add(toSignal(s));
                    }
                }
            }
            return signals;
        }

        /// <summary>
        /// The path of the node that the property at the given row refers to, or null.
        /// </summary>
        public override string[] getReferencePath(string path, string propertyName, int index)
        {
            string[] headers;
            List<List<string>> rows, comments;
            string target = propertyName == TRANSMITTER ? NODES : propertyName == MESSAGE ? MESSAGES : null;

            // Only the Transmitter and Message columns have a target; any other name, a path
            // without a table, or an index outside its rows gives null.
            if (path == null || target == null || !table(path.Split(new string[] { PathSeparator }, StringSplitOptions.RemoveEmptyEntries), out headers, out rows, out comments) || index < 0 || index >= rows.Count)
            {
                return null;
            }
            // For Transmitter on a message row this gives ["Network Nodes", transmitter name]; for
            // Message on a signal row, ["Messages", message name].
            return new string[] { target, rows[index][Array.IndexOf(headers, propertyName)] };
        }

        public override bool isMessageValid(ulong msgCANID)
        {
            return messages.ContainsKey(msgCANID);
        }

        public override string getMessageName(ulong msgCANID)
        {
            DBCMessage m;
            return messages.TryGetValue(msgCANID, out m) ? m.name : null;
        }
    }
}
