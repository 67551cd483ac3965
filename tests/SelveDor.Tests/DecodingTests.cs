using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    public class DecodingTests
    {
        private static string Decode(string raw)
        {
            return Ui.Run(() => Ui.Form.DecoderInstance.Decode(raw));
        }

        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Decode menu: the same frame decodes per the chosen CAN or Keyword 2000 variant. The
        // GMLAN variants read their tables from the application folder.
        [Theory]
        [InlineData("MENU_DECODE_can_standard", "50 01 23 11 22 33 00", "ID: 123  Data: 11 22 33")]
        [InlineData("MENU_DECODE_can_11bitGMLAN", "50 01 23 11 22 33 00", "ID: 0123:    Data: 11 22 33")]
        [InlineData("MENU_DECODE_can_29bitGMLAN", "50 98 DA F1 10 02 3E 00 00", "Ext ID: 18DAF110:    Data: 02 3E 00")]
        // Header 0x28 carries no echo, so the checksum is the last byte.
        [InlineData("MENU_DECODE_keyword2000_standard", "28 81 10 F1 3E 00 B0", "FMT:81  TAR:10  SRC:F1  SID:3E  DATA:00  CS:B0")]
        [InlineData("MENU_DECODE_keyword2000_ford9141", "28 81 10 F1 3E 00 B0", "Invalid message length.  Please make sure you selected the proper KW2000 Decode routine.")]
        [InlineData("MENU_DECODE_keyword2000_ford9141", "28 41 10 F1 3E 00 B0", "LEN:04  TAR:10  SRC:F1  DATA:00  CS:B0")]
        public void DecodeMenuPicksTheVariant(string menuItem, string raw, string expected)
        {
            try
            {
                Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, menuItem).PerformClick());
                Assert.Equal(expected, Decode(raw));
            }
            finally
            {
                Ui.Run(() =>
                {
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_DECODE_can_standard").PerformClick();
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_DECODE_keyword2000_standard").PerformClick();
                });
            }
        }

        // The built-in decoders, with the shipped tables, show the fields they derive from the frame.
        [Theory]
        [InlineData("38 17 20 30 40 00", "S:  To:  Mode:40")]
        // ACP: byte 4 = FF names the row's last sub-message.
        [InlineData("38 10 20 30 FF 00", "S:   ")]
        [InlineData("60 68 6A F1 01 00", "S:  LOAD   ")]
        [InlineData("88 48 6B 10 41 05 00", ": 6B 10 41 05")]
        // J1850: header 8C is a command.
        [InlineData("8C 64", "Bus at Normal Speed")]
        [InlineData("90 28 20 30 11 22 C0", "P:02  ML:08  DST:  MSG:  Data:11 22  [ACK]")]
        // BEAN: the priority is the high nibble of byte 1.
        [InlineData("90 1C 20 30 11 22 C0", "P:01  ML:0C  DST:  MSG:  Data:11 22  [ACK]")]
        // IE: without echo a frame needs the header and six bytes.
        [InlineData("B0 11 22 33 44", "Message Too Short: 11 22 33 44")]
        // LIN: with four payload bytes the last is the checksum.
        [InlineData("B8 11 22 33 44 00", "Data: 11 22 33  CS: 44")]
        // UART: the two trailing bytes are cut, the first character stays.
        [InlineData("81 41 42 43 30 31", "ABC")]
        // AOS: every bit of digits 1 and 2 reaches its field.
        [InlineData("68 30 05 A4 00", "3X  Suppress for child seat, Suppress \"ON\"/Enable \"OFF\", Suppression System malfunction")]
        [InlineData("68 50 05 A4 00", "5X  Not available for use, Rollover Safing Criteria met, No Fault")]
        public void BuiltInDecodersShowTheirFields(string raw, string expected)
        {
            Assert.Equal(expected, Decode(raw));
        }

        // Display > Mode > Decode on frames from the stand-in engine: the grid's Decode column
        // shows each bus's fields (trimmed by the message list), with the device's timestamp and
        // completion code on the frame.
        [Fact]
        public void DecodeModeShowsLiveFramesFields()
        {
            string[][] frames =
            {
                new[] { "38 17 20 30 40", "S:  To:  Mode:40" },
                new[] { "60 68 6A F1 01", "S:  LOAD" },
                new[] { "88 48 6B 10 41 05", ": 6B 10 41 05" },
                new[] { "90 28 20 30 11 22", "P:02  ML:08  DST:  MSG:  Data:11 22  [NO ACK]" },
                new[] { "B8 11 22 33 44", "Data: 11 22 33  CS: 44" },
                new[] { "80 41 42 43", "ABC" },
                new[] { "28 81 10 F1 3E 00 B0", "FMT:81  TAR:10  SRC:F1  SID:3E  DATA:00  CS:B0" },
            };
            try
            {
                Ui.Run(() =>
                {
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_DISPLAY_mode_decode").PerformClick();
                    Ui.Form.ClearDisplay();
                });
                // Once both engine devices are open.
                Stopwatch watch = Stopwatch.StartNew();
                while (Ui.Run(() => ((ToolStripDropDownButton)Ui.Find<StatusStrip>(Ui.Form).Items["STATUSBAR_RxDevices"]).DropDownItems.Count < 2) && watch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(50);
                }
                Thread.Sleep(300);
                foreach (string[] frame in frames)
                {
                    Ui.Engine.Play(frame[0].Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray());
                    Func<string[]> decoded = () => Ui.Run(() => Ui.Form.MessageView.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[7].Value).ToArray());
                    watch.Restart();
                    // One row from each of the two devices.
                    while (decoded().Count(d => d == frame[1]) < 2 && watch.ElapsedMilliseconds < 5000)
                    {
                        Thread.Sleep(50);
                    }
                    Assert.Equal(2, decoded().Count(d => d == frame[1]));
                }
                Assert.True(Ui.Run(() => Ui.Form.MessageView.Columns[7].Visible && !Ui.Form.MessageView.Columns[6].Visible));
            }
            finally
            {
                Ui.Run(() =>
                {
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_DISPLAY_mode_raw").PerformClick();
                    Ui.Form.ClearDisplay();
                });
            }
        }

        // Message > Definition File: an .xml file and a converted .cmd file decode matching
        // frames; Clear returns to the built-in decoding.
        [Fact]
        public void DefinitionFileLoadsXmlAndCmdAndClears()
        {
            string dir = TempDir();
            string xml = Path.Combine(dir, "plain.xml");
            File.WriteAllText(xml, "<def_file><definitions><definition><define><val base=\"HEX\">01</val></define><form1><item>"
                + "<width zeroes=\"0\" type=\"u\">0</width><arguments><bytea>2</bytea></arguments><pretext>Speed </pretext></item>"
                + "<posttext></posttext></form1><multiform>false</multiform></definition></definitions></def_file>");
            string cmd = Path.Combine(dir, "defs.cmd");
            File.WriteAllText(cmd, "[Device Name]\nname=Demo\n$01h=Gear %(S1,d2) at %(003u,d3)\n[S1]\n$11=Drive\n");
            DefinitionFile window = Ui.Field<DefinitionFile>(Ui.Form, "definitionFile");
            try
            {
                Ui.Run(() =>
                {
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_MESSAGE_definitionFile").PerformClick();
                    Ui.Field<TextBox>(window, "defFileBox").Text = xml;
                    Ui.Field<Button>(window, "loadDefBtn").PerformClick();
                });
                Assert.Equal("Speed 17", Decode("50 01 11 07 00"));

                Ui.Run(() =>
                {
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_MESSAGE_definitionFile").PerformClick();
                    Ui.Field<TextBox>(window, "defFileBox").Text = cmd;
                    Ui.Field<Button>(window, "loadDefBtn").PerformClick();
                });
                Assert.Equal("Gear Drive at 007", Decode("50 01 11 07 00"));

                Ui.Run(() =>
                {
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_MESSAGE_definitionFile").PerformClick();
                    Ui.Field<Button>(window, "clearDefBtn").PerformClick();
                });
                Assert.Equal("ID: 111  Data: 07", Decode("50 01 11 07 00"));
            }
            finally
            {
                Ui.Run(() =>
                {
                    Ui.Form.DecoderInstance.ClearDefinitions();
                    window.Hide();
                });
                Directory.Delete(dir, true);
            }
        }

        // A bad .cmd line is reported with its line number, as the Definition File window shows it,
        // also when the same converter has converted a file before.
        [Theory]
        [InlineData("; comment\n$12h=A %(u,d2)\n$34h=B %(q,d2)\n", 3, "Invalid item format.")]
        [InlineData("$12h=A %(u,d2\n", 1, "Missing ) at end of item.")]
        [InlineData("[Device Name]\nDemo\n", 2, "Device name line missing or has no =.")]
        [InlineData("[Device Name]\n", 1, "Device name line missing or has no =.")]
        public void BadCmdLineIsReportedWithItsLineNumber(string cmdText, int line, string error)
        {
            string dir = TempDir();
            string good = Path.Combine(dir, "good.cmd");
            File.WriteAllText(good, "$12h=A %(u,d2)\n");
            string cmd = Path.Combine(dir, "bad.cmd");
            File.WriteAllText(cmd, cmdText);
            Converter converter = new Converter();
            try
            {
                Assert.True(converter.beginConversion(good, Path.Combine(dir, "good.xml")));
                Assert.False(converter.beginConversion(cmd, Path.Combine(dir, "bad.xml")));
                Assert.Equal(line, converter.LineCounter);
                Assert.Equal(error, converter.ErrorString);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // .cmd conversion and definition decoding, as the Definition File window joins them.
        [Theory]
        // Zero padding from the width: only its leading zeros count.
        [InlineData("$12h=V %(05u,d2)", "50 12 07", "V 07")]
        [InlineData("$12h=V %(10u,d2)", "50 12 07", "V 7")]
        // 'b' is a hex digit in a key byte.
        [InlineData("$1bh 34h=K %(X,d3)", "50 1B 34 05", "K 05")]
        // Definitions before and after a bracket line, and tables with no definitions, load.
        [InlineData("$12h=A %(X,d2)\n[Device Name]\nname=D\n$34h=B %(X,d2)", "50 34 2A", "B 2A")]
        [InlineData("[S1]\n$00=Off", "70 01 23", "Data: 01 23")]
        // Lines may be indented or blank with spaces, and the device name and table strings may
        // hold &, < and >.
        [InlineData("[Device Name]\n  \nname=<A&B>\n$12h=T %(S1,d2)\n[S1]\n  \n  $07=<Low>", "50 12 07", "T <Low>")]
        // The leftmost bit of a BIN pattern is compared.
        [InlineData("$0001xxxxb=N %(x,d1)", "70 9A 00", "Data: 9A 00")]
        [InlineData("$0001xxxxb=N %(x,d1)", "70 1A 00", "N 1a")]
        // Multi-byte items with bits take bytea's bit down to byteb's bit, either byte order.
        [InlineData("$12h=W %(u,d2b3-d3b4)", "50 12 0F F0", "W 255")]
        [InlineData("$12h=W %(u,d3b4-d2b3)", "50 12 0F F0", "W 255")]
        // Multi-byte items take the bytes the frame has, either byte order.
        [InlineData("$12h=W %(u,d4-d3)", "50 12 0F F0", "W 240")]
        public void CmdDefinitionsDecode(string cmdText, string raw, string expected)
        {
            string dir = TempDir();
            string cmd = Path.Combine(dir, "defs.cmd");
            string xml = Path.Combine(dir, "defs.xml");
            File.WriteAllText(cmd, cmdText + "\n");
            try
            {
                Assert.True(new Converter().beginConversion(cmd, xml));
                Ui.Run(() =>
                {
                    Ui.Form.DecoderInstance.ClearDefinitions();
                    Ui.Form.DecoderInstance.LoadDefinitions(xml);
                });
                Assert.Equal(expected, Decode(raw));
            }
            finally
            {
                Ui.Run(() => Ui.Form.DecoderInstance.ClearDefinitions());
                Directory.Delete(dir, true);
            }
        }
    }
}
