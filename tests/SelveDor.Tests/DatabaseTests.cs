/*
 * Writes small UEF and DBC databases into a temporary folder and loads them through the program's
 * database window or a DatabaseManager. It checks the tree, the grid rows, followed references,
 * reported errors and signal decoding. OpenWindow runs the hidden menu item's click handlers and
 * returns the form's databaseView. Load subscribes to LoadComplete, starts BeginLoad on the UI
 * thread and blocks until the event fires. Each test opens its database under the name from Name,
 * and the window tests close it again with Close so the next test can load a file of the same
 * name. The parser and Signal tests use the classes directly without the UI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    /// <summary>
    /// The database window reached through the "Load Database" item, and DatabaseManager with
    /// the real UEF and DBC loaders.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        private const string Uef =
            "// test database\n" +
            "GeneratedOn = \"03/15/2008 12:30\"\n" +
            "MonArchOwner = \"nobody\"\n" +
            "MonArchVersion = \"1.0\"\n" +
            "SignalDBVersion = \"1.0\"\n" +
            "VehicleID = \"VEH1\"\n" +
            "VehicleConfigID = \"CFG1\"\n" +
            "VehicleDesc = \"Demo vehicle\"\n" +
            "VehicleOwner = \"nobody\"\n" +
            "SignalID = 101\n" +
            "SignalLongName = \"Engine speed\"\n" +
            "SignalShortName = EngSpd\n" +
            "SignalLength = 16\n" +
            "SignalDataType = \"UNM\"\n" +
            "SignalLengthType = \"Fixed\"\n" +
            "SignalEncapsulated = N\n" +
            "SignalNumericResolution = 0.25\n" +
            "SignalByteOrder = \"Intel\"\n" +
            "SignalID = 102\n" +
            "SignalLongName = \"Gear state\"\n" +
            "SignalShortName = Gear\n" +
            "SignalLength = 4\n" +
            "SignalDataType = \"ENM\"\n" +
            "SignalLengthType = \"Fixed\"\n" +
            "SignalEncapsulated = N\n" +
            "SignalState($0) = \"Park\"\n" +
            "SignalState($A) = \"Drive\"\n" +
            "SignalByteOrder = \"Intel\"\n" +
            "MessageID = 1\n" +
            "MessageSubnet = \"HS\"\n" +
            "MessageCANID = $1A0\n" +
            "MessageName = EngineStatus\n" +
            "MessageStartBitPos(0) = 101\n" +
            "MessageStartBitPos(16) = 102   // gear\n" +
            "MessagePadToEnd = N\n" +
            "MessageBlockMessage = N\n" +
            "MessageStandard = Y\n" +
            "MessageFormat = \"CAN Standard\"\n" +
            "VirtualNetworkID = 1\n" +
            "VirtualNetworkName = \"VN_All\"\n" +
            "VirtualNetworkInitAct = Y\n" +
            "VirtualNetworkComment = \"all nodes\"\n";

        /// <summary>
        /// Appended to Uef by the reference tests: ECU "ECM" with one subnet of net ID $01 and
        /// virtual device VD1. VD1 transmits signals 101 and 102 in message 1.
        /// </summary>
        private const string TxSignals =
            "DeviceName = \"ECM\"\n" +
            "DeviceDesc = \"Engine\"\n" +
            "DeviceSourceID = $11\n" +
            "DeviceInterface = \"hsCAN\"\n" +
            "DeviceInterfaceSpeed = H\n" +
            "DeviceInterfaceNetID = $01\n" +
            "DeviceInterfaceVNMFID = $0\n" +
            "DeviceInterfaceUSDTRqID = $0\n" +
            "DeviceInterfaceUUDTRspID = $0\n" +
            "DeviceInterfaceUSDTRspID = $0\n" +
            "BusWkUpDelay = 0\n" +
            "VNMFPeriodicInterval = 0\n" +
            "BusOffRecoverTime = 0\n" +
            "DiagnosticModeID = $10\n" +
            "DiagnosticModeName = \"Session\"\n" +
            "DiagnosticModeRqType = \"F\"\n" +
            "VirtualDeviceID = 1\n" +
            "VirtualDeviceName = VD1\n" +
            "TxSignalID = 101\n" +
            "TxSignalMessage = 1\n" +
            "TxSignalID = 102\n" +
            "TxSignalMessage = 1\n";

        private const string Dbc =
            "VERSION \"\"\n" +
            "\n" +
            "BU_: Engine Dash\n" +
            "BO_ 256 EngineData: 8 Engine\n" +
            " SG_ EngSpeed : 0|16@1+ (0.25,0) [0|16383.75] \"rpm\" Dash\n" +
            " SG_ Gear : 16|4@1+ (1,0) [0|15] \"\" Dash\n" +
            "BO_ 512 Diag: 8 Dash\n" +
            " SG_ Mux M : 0|8@1+ (1,0) [0|255] \"\" Engine\n" +
            " SG_ TempA m0 : 8|8@1- (1,-40) [-40|215] \"degC\" Engine\n" +
            " SG_ Volts m1 : 8|8@1+ (0.1,0) [0|25.5] \"V\" Engine\n" +
            "CM_ BO_ 256 \"Engine\n state\";\n" +
            "VAL_ 256 Gear 0 \"Park\" 1 \"Reverse\" 10 \"Drive\" ;\n";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder, removed
        /// with its contents in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "selvedor-db-" + Guid.NewGuid().ToString("N"));

        public DatabaseTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Runs the Click handlers wired to the "Load Database" item (Load_Database_Click). The
        /// item is hidden, and PerformClick does nothing for a hidden item.
        /// </summary>
        private static frmDatabaseTreeView OpenWindow()
        {
            return Ui.Run(() =>
            {
                ToolStripItem item = Ui.Find<MenuStrip>(Ui.Form).Items.Cast<ToolStripItem>().First(i => i.Text == "Load Database");
                // Reads the item's protected Events list and ToolStripItem's private static
                // ClickEvent key to get the combined Click delegate. If no handler were attached,
                // the lookup would give null and the call would throw.
                EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
                ((EventHandler)events[typeof(ToolStripItem).GetField("ClickEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)])(item, EventArgs.Empty);
                return Ui.Form.databaseView;
            });
        }

        /// <summary>
        /// Loads on the UI thread, as the window does, and waits for LoadComplete.
        /// </summary>
        private static bool Load(DatabaseManager manager, string path)
        {
            bool success = false;
            ManualResetEvent done = new ManualResetEvent(false);
            // success is written before done is set, so it is current once WaitOne returns true.
            DatabaseManager.ResultEventHandler handler = s => { success = s; done.Set(); };
            Ui.Run(() => { manager.LoadComplete += handler; manager.BeginLoad(path); });
            // A load that doesn't complete in 20 s fails the test here rather than hanging it.
            Assert.True(done.WaitOne(20000));
            // Unsubscribing keeps a later Load on the same manager, as in the reload test, from
            // running this closure again.
            Ui.Run(() => manager.LoadComplete -= handler);
            return success;
        }

        /// <summary>
        /// The name a database is open under and its tree root shows: Database.FileName, which
        /// splits only at "\\", so here it is the whole path.
        /// </summary>
        private static string Name(string path)
        {
            return new DBCDatabase(path).FileName;
        }

        private static string[] Rows(DataGridView grid)
        {
            // Each row becomes its cell values joined with "|". A cell whose value is not a string
            // gives an empty part, for example "0|101".
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value as string))).ToArray();
        }

        private static void Select(frmDatabaseTreeView view, string fullPath)
        {
            TreeView tree = Ui.Find<TreeView>(view);
            TreeNode node = null;
            // Keys are matched in order from the roots down, and the first key is the database
            // name. The path is split at "\\", the separator TreeNode.FullPath uses by default.
            foreach (string key in fullPath.Split('\\'))
            {
                // First throws when a level is missing, so a wrong path fails the test at that
                // step.
                node = (node == null ? tree.Nodes : node.Nodes).Cast<TreeNode>().First(n => n.Text == key);
            }
            tree.SelectedNode = node;
        }

        private static void DoubleClick(DataGridView grid, string column, int row)
        {
            // The protected OnCellDoubleClick raises the grid's CellDoubleClick handlers with the
            // given column, looked up by name, and row.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[column].Index, row) });
        }

        private static void Close(frmDatabaseTreeView view, string database)
        {
            // Closing the database as well as the window lets the next test open a file under the
            // same name.
            Ui.Run(() => { view.databaseManager.CloseDatabase(database); view.Close(); });
        }

        [Fact]
        public void UefFileLoadsInTheWindowAndAReferenceIsFollowed()
        {
            frmDatabaseTreeView view = OpenWindow();
            string db = Name(Write("test.uef", Uef));
            Assert.True(Load(view.databaseManager, db));
            Ui.Run(() =>
            {
                Assert.Contains("Warning, line 3: Field MonArchOwner is not currently used.", Ui.Find<ListBox>(view).Items.Cast<string>());
                DataGridView grid = Ui.Find<DataGridView>(view);
                Select(view, db + "\\Messages\\EngineStatus\\MessageStartBitPos");
                // Each row is a bit position and the ID of the signal placed there.
                Assert.Equal(new[] { "0|101", "16|102" }, Rows(grid));
                // Row 1 refers to signal 102, so following it must select Signals\Gear and show
                // 102 in the grid.
                DoubleClick(grid, "value", 1);
                Assert.Equal(db + "\\Signals\\Gear", Ui.Find<TreeView>(view).SelectedNode.FullPath);
                Assert.Contains("102", Rows(grid)[0].Split('|'));
            });
            Close(view, db);
        }

        [Fact]
        public void DbcFileLoadsInTheWindowAndAReferenceIsFollowed()
        {
            frmDatabaseTreeView view = OpenWindow();
            string db = Name(Write("test.dbc", Dbc));
            Assert.True(Load(view.databaseManager, db));
            Ui.Run(() =>
            {
                TreeView tree = Ui.Find<TreeView>(view);
                DataGridView grid = Ui.Find<DataGridView>(view);
                TreeNode root = tree.Nodes[db];
                // The root's children must come in this order, and each message node lists its
                // signals in file order.
                Assert.Equal(new[] { "Network Nodes", "Messages", "Signals" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Mux", "TempA", "Volts" }, root.Nodes["Messages"].Nodes["Diag"].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Select(view, db + "\\Messages");
                // The ID column shows the decimal BO_ IDs as hex, 256 as $100 and 512 as $200. The
                // last column is True only for the multiplexed Diag message.
                Assert.Equal(new[] { "EngineData|$100|8|Engine|False", "Diag|$200|8|Dash|True" }, Rows(grid));
                Assert.Equal("Engine\n state", grid[0, 0].ToolTipText);
                Select(view, db + "\\Signals\\Gear");
                // VAL_ value 10 appears as $A, and the values are listed in ascending order.
                Assert.Equal("$0 = Park, $1 = Reverse, $A = Drive", grid["Values", 0].Value);
                Select(view, db + "\\Signals");
                // Row 4 of the Signals list is Volts, the fifth signal in file order, so its
                // Message cell leads to Diag. The grid then shows Diag, whose Transmitter cell on
                // row 0 leads to the node Dash.
                DoubleClick(grid, "Message", 4);
                Assert.Equal(db + "\\Messages\\Diag", tree.SelectedNode.FullPath);
                DoubleClick(grid, "Transmitter", 0);
                Assert.Equal(db + "\\Network Nodes\\Dash", tree.SelectedNode.FullPath);
            });
            // The first data byte 0x01 is the multiplexor value, so Volts (m1) is kept with Mux
            // and TempA (m0) is left out.
            Assert.Equal(new[] { "Mux", "Volts" }, view.databaseManager.getMultiplexerSignals(0x200, "01 55").Select(s => s.Name));
            Signal gear = view.databaseManager.getSignals(0x100)[1];
            // Gear sits at bits 16 to 19 in Intel order, so "00 00 0A 00" gives the low nibble of
            // byte 2, 0x0A = 10, which VAL_ names "Drive". The second assert gets the same name
            // from the hex text "$A".
            Assert.Equal("Drive", gear.ToEng(gear.getRawValue("00 00 0A 00")));
            Assert.Equal("Drive", gear.ToEng("$A"));
            Close(view, db);
        }

        [Fact]
        public void DbcMaximumWithAnExponentKeepsIt()
        {
            frmDatabaseTreeView view = OpenWindow();
            string db = Name(Write("exponent.dbc", Dbc.Replace("[0|16383.75]", "[0|1E13]")));
            Assert.True(Load(view.databaseManager, db));
            Ui.Run(() =>
            {
                Select(view, db + "\\Signals\\EngSpeed");
                // 1E13 is compared through ToString in the current culture, so the check holds
                // whatever the culture's number format is.
                Assert.Equal(1E13.ToString(), Ui.Find<DataGridView>(view)["Maximum", 0].Value);
            });
            Close(view, db);
        }

        [Fact]
        public void MalformedDbcLineIsReportedWithItsLineAndTheRestLoads()
        {
            frmDatabaseTreeView view = OpenWindow();
            // Dropping "1+" after "@" leaves the Gear line without byte order and sign. The load
            // must still succeed, report that line and keep EngSpeed in EngineData.
            string db = Name(Write("bad.dbc", Dbc.Replace("16|4@1+", "16|4@")));
            Assert.True(Load(view.databaseManager, db));
            Ui.Run(() =>
            {
                Assert.Contains("Error, line 6: Malformed SG_ line: SG_ Gear : 16|4@ (1,0) [0|15] \"\" Dash", Ui.Find<ListBox>(view).Items.Cast<string>());
                Assert.Equal(new[] { "EngSpeed" }, Ui.Find<TreeView>(view).Nodes[db].Nodes["Messages"].Nodes["EngineData"].Nodes.Cast<TreeNode>().Select(n => n.Text));
            });
            Assert.StartsWith("GalteMex Monitor 2", Ui.Run(() => Ui.Form.Text));
            Close(view, db);
        }

        [Fact]
        public void CanFrameGetsItsMessageNameFromTheWindowsDatabase()
        {
            frmDatabaseTreeView view = OpenWindow();
            string db = Name(Write("test.dbc", Dbc));
            Assert.True(Load(view.databaseManager, db));
            MessageType message = new MessageType();
            // Bytes "01 00" after the first byte give identifier 0x100, which is EngineData. "03
            // 00" gives 0x300, which the database does not hold, so the name is "Not Available".
            message.SetMessageType(ref view, "Rx", "08 01 00 11 22");
            Assert.Equal("EngineData", message.MessageName);
            message.SetMessageType(ref view, "Rx", "08 03 00 11 22");
            Assert.Equal("Not Available", message.MessageName);
            Close(view, db);
        }

        [Theory]
        [InlineData("hex", "$1A0", true)]
        [InlineData("hex", "1A0", false)]
        [InlineData("hex", "$20000000", false)]
        [InlineData("hexnull", "$0", true)]
        [InlineData("hexnull", "$1", false)]
        [InlineData("enum", "\"Intel\"", true)]
        [InlineData("enum", "Intel", false)]
        [InlineData("str", "\"VEH1\"", true)]
        [InlineData("str", "\"VEH12\"", false)]
        [InlineData("date", "\"03/15/2008 12:30\"", true)]
        [InlineData("date", "2008-03-15", false)]
        [InlineData("float", "0.25", true)]
        [InlineData("float", "-0.25", false)]
        [InlineData("float", "0.1234567", false)]
        [InlineData("int", "-40", true)]
        [InlineData("int", "4.5", false)]
        [InlineData("default", "anything", true)]
        public void ParserValidatesAsUefFieldsNeed(string kind, string value, bool valid)
        {
            // The cases show the rules these constructors set. "hex" needs the "$" prefix and a
            // value up to 536870911, so $20000000 = 536870912 fails. "hexnull" allows 1536 to 1599
            // or 0. "str" allows four characters inside the quotes. "float" rejects a minus sign
            // and more than six decimals. "int" allows a minus but no decimals. The default value
            // sets no rule and accepts anything.
            Dictionary<string, DatabaseValueParser> parsers = new Dictionary<string, DatabaseValueParser>
            {
                { "hex", new DatabaseValueParser(0, 536870911, "$") },
                { "hexnull", new DatabaseValueParser(1536, 1599, 0, "$") },
                { "enum", new DatabaseValueParser(new[] { "\"Motorola\"", "\"Intel\"" }) },
                { "str", new DatabaseValueParser(4) },
                { "date", new DatabaseValueParser("\"?((0?[0-9])|(1[0-2]))/((0?[0-9])|([1-2][0-9])|(3[01]))/[1-2][0-9]{3} (((([0]?[1-9])|(1[0-9])|(2[0-3])):((0|[1-5])[0-9]))|(24:00))\"?") },
                { "float", new DatabaseValueParser(null, 6) },
                { "int", new DatabaseValueParser("-", 0) },
                { "default", default(DatabaseValueParser) },
            };
            // Validate gives null for an invalid value and non-null for a valid one.
            Assert.Equal(valid, parsers[kind].Validate(new[] { value }) != null);
        }

        [Fact]
        public void ParserConvertsHexDecimalAndNull()
        {
            DatabaseValueParser p = new DatabaseValueParser(null, 6);
            // A "$" prefix means hex, so $1A0 = 416; other text is decimal, and null gives 0.
            // toFloat also gives 0 for null.
            Assert.Equal(new[] { 416, 16, 0 }, new[] { p.toInt("$1A0"), p.toInt("16"), p.toInt(null) });
            Assert.Equal(new[] { 0.25f, 0f }, new[] { p.toFloat("0.25"), p.toFloat(null) });
            Assert.Equal(DatabaseCompatabilityState.Used, p.Compatability);
            // setComp returns a parser whose Compatability is the given state. A new parser starts
            // as Used.
            Assert.Equal(DatabaseCompatabilityState.Obsolete, p.setComp(DatabaseCompatabilityState.Obsolete).Compatability);
        }

        [Fact]
        public void ReloadOfAnOpenFileClosesTheOldCopy()
        {
            DatabaseManager manager = Ui.Run(() => new DatabaseManager());
            string path = Write("reload.dbc", Dbc);
            Assert.True(Load(manager, path));
            // The second load of the same path must fail once the file is gone, and must also
            // leave the first copy closed rather than open.
            File.Delete(path);
            Assert.False(Load(manager, path));
            Assert.False(manager.isDatabaseOpen(Name(path)));
        }

        // A reference on a later row is followed, also in a subnet without its optional net ID
        // (kept under its place, 0) and from an array value that goes on past a blank line.
        [Theory]
        [InlineData("\n", "\n", "$01\\Virtual Devices\\VD1\\Tx Signals", "TxSignalID")]
        [InlineData("DeviceInterfaceNetID = $01\n", "", "0\\Virtual Devices\\VD1\\Tx Signals", "TxSignalID")]
        [InlineData("VirtualDeviceName = VD1\n", "VirtualDeviceName = VD1\nVirtualDeviceTxSignals = 101,\n\n102\n", "$01\\Virtual Devices\\VD1", "VirtualDeviceTxSignals")]
        public void ReferenceOnALaterRowIsFollowed(string from, string to, string path, string property)
        {
            DatabaseManager manager = Ui.Run(() => new DatabaseManager());
            string db = Name(Write("tx.uef", Uef + TxSignals.Replace(from, to)));
            Assert.True(Load(manager, db));
            // Index 1 is the second value of the property, signal 102, so the reference path
            // resolves to Signals\Gear. In the third case the array "101," continues past the
            // blank line to "102".
            Assert.Equal(new[] { "Signals", "Gear" }, manager.getReferencePath(db + "\\ECUs\\\"ECM\"\\Subnets\\" + path, property, 1));
        }

        [Theory]
        [InlineData("0FFF", 12)]
        [InlineData("FFFFFFFF", 32)]
        [InlineData("FFFFFFFFFF", 40)]
        public void SignedSignalTakesItsSignFromItsSize(string value, int size)
        {
            // Each value is all ones in exactly the given number of bits, 12, 32 or 40, so reading
            // it as two's complement at the signal's size gives -1.
            Signal s = new Signal("s", DatabaseSignalType.SNM, 0, 0, 1, 0, 0, size, "", DatabaseByteOrder.Intel, "", "");
            Assert.Equal("-1", s.ToEng(value));
        }

        [Fact]
        public void BcdSignalShowsTwoDigitsPerByte()
        {
            Signal s = new Signal("s", DatabaseSignalType.BCD, 0, 0, 1, 0, 0, 16, "", DatabaseByteOrder.Intel, "", "");
            // The BCD text "1942" is bytes 19 and 42, each shown as its two decimal digits.
            Assert.Equal("1942", s.ToEng("1942"));
        }
    }
}
