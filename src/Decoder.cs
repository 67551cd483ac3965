using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace SelveDor {
    /// <summary>
    /// Keeps lazily built lookup tables and definition state between calls, so reusing one instance
    /// avoids reading the CSV and XML files again. The Class 2, ACP, J1850 and BEAN arrays are
    /// static while their built flags belong to each instance, so a new Decoder reloads those files
    /// on first use and replaces the shared arrays.
    /// </summary>
    public class Decoder {
        /// <summary>
        /// Each file name is appended directly to pApp.ApplicationDirectory, which is why every
        /// constant begins with a backslash separator.
        /// </summary>
        private const string CSV_class2Decode = "\\c2decode.csv";
        private const string CSV_acpDecode = "\\acpdecode.csv";
        private const string CSV_J1850Decode = "\\J1850decode.csv";
        private const string CSV_beanDecode = "\\beandecode.csv";
        private const string CSV_gmlan11Decode = "\\GMLANDecode11-bit.csv";
        private const string CSV_gmlan2911Decode = "\\GMLANDecode2911-bit.csv";
        private const string CSV_gmlan2929Decode = "\\GMLANDecode2929-bit.csv";

        /// <summary>
        /// Chooses which decoder handles CAN message IDs (0x50, 0x58) and command IDs (0x54, 0x5C);
        /// Standard uses the plain CAN decoders, and each GMLAN mode adds a CSV name lookup for the
        /// frame ID.
        /// </summary>
        public enum CANMode { Standard, _11bitGMLAN, _29bitGMLAN };
        private CANMode currentCANMode = CANMode.Standard;
        public CANMode CurrentCANMode {
            get { return currentCANMode; }
            set { currentCANMode = value; }
        }
        /// <summary>
        /// Only affects Keyword 2000 message frames (0x28 after masking); Keyword 2000 command
        /// frames (0x2C) go to Decode_Keyword2000Cmd whatever this is set to.
        /// </summary>
        public enum Keyword2000Mode { Standard, Ford9141 };
        private Keyword2000Mode currentKeyword2000Mode = Keyword2000Mode.Standard;
        public Keyword2000Mode CurrentKeyword2000Mode {
            get { return currentKeyword2000Mode; }
            set { currentKeyword2000Mode = value; }
        }
        
        /// <summary>
        /// Application main form, used for the CSV directory, the completion-code test per ID byte,
        /// bus type names, and the wildcard string matcher in TableLookUp.
        /// </summary>
        private MainForm pApp;
        
        /// <summary>
        /// Class 2 tables: the node table holds 256 names indexed by address, and each decode-table
        /// row is indexed by destination address with its columns indexed by mode value plus one.
        /// </summary>
        private bool Class2TableBuilt = false;
        private static string[] Class2StrNodeTable;
        private static string[][] Class2StrDecodeTable;

        /// <summary>
        /// Each GMLAN dictionary maps the hex ID text from a CSV line's first field to the name in
        /// its second; it is filled once and only appended to, so a later load never removes
        /// entries.
        /// </summary>
        private bool GMLan2911TableBuilt = false;
        private Dictionary<string, string> GMLan2911Table = new Dictionary<string, string>();

        private bool GMLan2929TableBuilt = false;
        private Dictionary<string, string> GMLan2929Table = new Dictionary<string, string>();

        private bool GMLan11TableBuilt = false;
        private Dictionary<string, string> GMLan11Table = new Dictionary<string, string>();

        /// <summary>
        /// ACP tables: 256 node names indexed by address, then 256 decode rows indexed by the
        /// message-style byte, each with a label in column 0.
        /// </summary>
        private bool ACPTableBuilt = false;
        private static string[] ACPStrNodeTable;
        private static string[][] ACPStrDecodeTable;

        /// <summary>
        /// J1850 decode rows are indexed by the message-style byte; column 0 holds a number that
        /// picks how the rest of the row is read.
        /// </summary>
        private bool J1850TableBuilt = false;
        private static string[][] J1850StrDecodeTable;

        /// <summary>
        /// The BEAN primary and secondary tables have separate flags but are both read from the
        /// same CSV file.
        /// </summary>
        private bool BEANPrimaryIDTableBuilt = false;
        private bool BEANSecondaryIDTableBuilt = false;
        private static string[] BEANPrimaryIDTable;
        private static string[] BEANSecondaryIDTable;
         
        /// <summary>
        /// The token list starts with room for 50 two-digit tokens; Definitions and Tables start
        /// empty and DefinitionsLoaded stays false, so Decode uses only the built-in routines until
        /// LoadDefinitions succeeds.
        /// </summary>
        public Decoder() {
            pApp = MainForm.GetInstance();
            tokens = new ArrayList(50);
            Definitions = new ArrayList();
            Tables = new ArrayList();
        }

        /// <summary>
        /// Routes Keyword 2000 message frames by the current mode: Standard reads a format byte
        /// with a three-byte header, and Ford9141 reads a length nibble.
        /// </summary>
        public string Decode_Keyword2000ModeMsg(string message) {

            if (currentKeyword2000Mode == Keyword2000Mode.Standard)
                return Decode_Keyword2000Msg(message);
            else
                return Decode_Keyword2000FordMsg(message);
        }

        /// <summary>
        /// Any mode other than Standard and _11bitGMLAN falls to the 29-bit GMLAN decoder, so
        /// adding a mode means adding a branch before the final else.
        /// </summary>
        public string Decode_CANModeMsg(string message) {

            if (currentCANMode == CANMode.Standard)
                return Decode_CANMsg(message);
            else if (currentCANMode == CANMode._11bitGMLAN)
                return Decode_GMLan11Msg(message);
            else
                return Decode_GMLan29Msg(message);
        }

        /// <summary>
        /// Mirrors Decode_CANModeCmd's message routing for CAN command IDs, so both stay in step
        /// with CurrentCANMode.
        /// </summary>
        public string Decode_CANModeCmd(string message) {

            if (currentCANMode == CANMode.Standard)
                return Decode_CANCmd(message);
            else if (currentCANMode == CANMode._11bitGMLAN)
                return Decode_GMLan11Cmd(message);
            else
                return Decode_GMLan29Cmd(message);
        }

        /// <summary>
        /// Entry point for every frame: null or empty gives an empty string, frames shorter than
        /// two bytes come back untouched, and everything else is decoded by definitions or by the
        /// first-byte ID.
        /// </summary>
        public string Decode(string message) {
            string message_org = message;

            if (!string.IsNullOrEmpty(message)) {
                // Spaces are removed so that every byte takes exactly two characters, the layout
                // ByteVal, ByteStr and NumBytes rely on; "14 01 02" becomes "140102".
                message = message.Replace(" ", "");

                // A single byte has no body to decode, so for fewer than two bytes the original
                // text, spaces included, is returned from the else below.
                if (NumBytes(message) >= 2) {

                    // Definitions come before the built-in table so that a user XML file can
                    // override how any ID is shown.
                    if (DefinitionsLoaded) {
                        string definitionDecode = DecodeFromDefinitions(message);
                        // DecodeFromDefinitions returns its input unchanged when no definition
                        // matches, so any different string means a definition produced the line.
                        if (definitionDecode != message)
                            return definitionDecode;
                    }

                    // The mask clears the two low bits, which the handlers read as flags (bit 0
                    // marks an appended echo), so for example 0x15 reaches the Keyword 82 message
                    // case at 0x14.
                    switch (ByteVal(message, 0) & 0xFC) {
                        //Config cmd
                        case 0x08: return Decode_Configuration(message);
                        //KW82 msg
                        case 0x10: return Decode_KW82Cmd(message);
                        case 0x14: return Decode_KW82Msg(message);
                        //IIC msg
                        case 0x20: return Decode_IIC(message);
                        //KW2000 msgs
                        case 0x28: return Decode_Keyword2000ModeMsg(message);
                        case 0x2C: return Decode_Keyword2000Cmd(message);
                        //IDB msg
                        case 0x30: return Decode_IDBMsg(message);
                        case 0x34: return Decode_IDBCmd(message);
                        //ACP msg
                        case 0x38: return Decode_ACPMsg(message);
                        case 0x3C: return Decode_ACPCmd(message);
                        //CAN/GM msg
                        case 0x50:
                        case 0x58: return Decode_CANModeMsg(message);
                        case 0x54:
                        case 0x5C: return Decode_CANModeCmd(message);
                        //Class2 msgs
                        case 0x60: return Decode_Class2Msg(message);
                        case 0x64: return Decode_Class2Cmd(message);
                        //AOS msg
                        case 0x68: return Decode_AOSMsg(message);
                        //SPI msg
                        case 0x70: return Decode_SPIMsg(message);
                        case 0x74: return Decode_SPICmd(message);
                        //UART msgs
                        case 0x80: return Decode_UARTMsg(message);
                        case 0x84: return Decode_UARTCmd(message);
                        //J1850 msgs
                        case 0x88: return Decode_J1850Msg(message);
                        case 0x8C: return Decode_J1850Cmd(message);
                        //BEAN msgs
                        case 0x90:
                        case 0x98: return Decode_BEANMsg(message);
                        case 0x94:
                        case 0x9C: return Decode_BEANCmd(message);
                        //50 baud UART msgs
                        case 0xA8: return Decode_50UARTMsg(message);
                        case 0xAC: return Decode_50UARTCmd(message);
                        //IE msgs
                        case 0xB0: return Decode_IEMsg(message);
                        case 0xB4: return Decode_IECmd(message);
                        //LIN msgs
                        case 0xB8: return Decode_LINMsg(message);
                        case 0xBC: return Decode_LINCmd(message);

                        // Unknown IDs are shown as their raw bytes in pairs, with the ID byte
                        // included.
                        default: return SpacedBytes(message);
                    }
                }
                else return message_org;
            }
            else return string.Empty;
        }

        #region Utility


        /// <summary>
        /// Parses the two hex digits of byte byteNum, upper or lower case; "1A2B" with byteNum 1
        /// gives 0x2B. A byte past the end throws ArgumentOutOfRangeException and non-hex text
        /// throws FormatException.
        /// </summary>
        private static byte ByteVal(string bytes, int byteNum) {
            return byte.Parse(bytes.Substring(byteNum * 2, 2), System.Globalization.NumberStyles.HexNumber);
        }

        // Counts the number of byes in a hex sting
        private static int NumBytes(string bytes) {
            // Integer division drops an odd trailing digit, so "ABC" counts as one byte.
            return bytes.Length / 2;
        }

        /// <summary>
        /// Returns the two characters of a byte as written, case unchanged, so text comparisons
        /// against it are case-sensitive.
        /// </summary>
        private static string ByteStr(string bytes, int byteNum) {
            return (bytes.Substring(byteNum * 2, 2));
        }

        /// <summary>
        /// Inserts a space after every two hex digits: "0A1B2C" becomes "0A 1B 2C", and an odd
        /// trailing digit stands alone, as in "AB C".
        /// </summary>
        private static string SpacedBytes(string bytes) {
            // All the work is in the loop header; each Insert lengthens the string by one, so the
            // index moves by three to reach the next pair boundary. Empty or two-character input
            // is returned unchanged.
            for (int i = 2; i < bytes.Length; bytes = bytes.Insert(i, " "), i += 3) ;
            return bytes;
        }

        /// <summary>
        /// Parses hex text and writes it in binary padded to at least eight digits; "A" gives
        /// "00001010", and longer values such as "1FF" keep all their digits, here "111111111".
        /// </summary>
        private static string HexToBinaryString(string hexString) {
            int num = Convert.ToInt32(hexString, 16);
            string binstring = Convert.ToString(num, 2).PadLeft(8, '0');

            return binstring;
        }

        /// <summary>
        /// Reverses HexToBinaryString for one byte: "00001010" gives "0A", always in upper case
        /// with at least two digits.
        /// </summary>
        private static string BinToHexString(string binString) {
            int num = Convert.ToInt32(binString, 2);
            string hexString = num.ToString("X2");

            return hexString;
        }

        /// <summary>
        /// Reads the binary text as a count of steps and returns start + step * count; "101" with
        /// start 10 and step 2 gives 20.
        /// </summary>
        private static int BinStr2DecStepRange(string bin, int start, int step) {

            int decrease = 0, value = 0;

            decrease = Convert.ToInt32(bin, 2);
            value = start + (step * decrease);

            return value;
        }

        /// <summary>
        /// Reverses characters 1 through 8 and ignores character 0, so the input needs at least
        /// nine characters; "x00000001" gives "10000000".
        /// </summary>
        private static string flipBinByte(string flipByte) {
            string cFrom = "";
            string[] cTo = new string[8];

            cTo[0] = (flipByte.Substring(8, 1));
            cTo[1] = (flipByte.Substring(7, 1));
            cTo[2] = (flipByte.Substring(6, 1));
            cTo[3] = (flipByte.Substring(5, 1));
            cTo[4] = (flipByte.Substring(4, 1));
            cTo[5] = (flipByte.Substring(3, 1));
            cTo[6] = (flipByte.Substring(2, 1));
            cTo[7] = (flipByte.Substring(1, 1));

            cFrom = cTo[0] + cTo[1] + cTo[2] + cTo[3] + cTo[4] + cTo[5] + cTo[6] + cTo[7];

            return cFrom;
        }

        #endregion

        /// <summary>
        /// Decodes configuration frames (ID 0x08): byte 1 picks the command, and most cases check
        /// an exact length and fall back to spaced bytes when it does not match.
        /// </summary>
        private string Decode_Configuration(string message) {
            StringBuilder sb = new StringBuilder();
            int baudr, baudrF, baudrDiv;
            short baudrPrescale;
            string yes_no;
            int i;
            int m, n;

            // Byte 1 is the configuration command code; any unlisted code is shown as spaced
            // bytes.
            switch (ByteVal(message, 1)) {
                
                case 0x03: {
                        // 0x08 0x03 0x00 0x00 0x40 0x04 0x03 -> BaudR:0x4000 BaudrF:0004 Prescale: 3  50MHz / ((Prescale^2)*(BaudR+BaudrF))  =  610Hz
                        if (NumBytes(message) == 7) {
                            // The two 16-bit fields are big-endian: bytes 2-3 give baudr and bytes
                            // 4-5 give baudrF.
                            baudr = ByteVal(message, 2) * 256 + ByteVal(message, 3);
                            baudrF = ByteVal(message, 4) * 256 + ByteVal(message, 5);
                            baudrPrescale = ByteVal(message, 6);
                            // A prescale byte of 0-7 becomes a divider of 2 to that power (1 to
                            // 128); anything larger is treated as a divider of 1.
                            if (baudrPrescale >= 0 && baudrPrescale <= 7) {
                                baudrPrescale = (short)Math.Pow(2.0, baudrPrescale);
                            } else
                                baudrPrescale = 1;
                            // Integer division; with prescale byte 3 (divider 8), baudr 0x4000 and
                            // baudrF 0x0004 this is 50,000,000 / (8 * 16388) = 381 Hz. A zero sum
                            // of both fields divides by zero and throws.
                            baudrDiv = 50000000 / (baudrPrescale * (baudr + baudrF));
                            return ("PWM/SCV: " + baudrDiv + " Hz");
                        }
                        else
                            return SpacedBytes(message);
                    }

                // Only the exact three-byte form is recognised; the third byte is not interpreted.
                case 0x10:
                    if (NumBytes(message) == 3)
                        return ("Prepare SAINT2 for Firmware Reflash");
                    else
                        return SpacedBytes(message);

                // Commands 0x70-0x7F set up periodic slots, and the slot number shown is the low
                // digit of the command byte: message[3] of "087300" is '3'.
                case 0x70:
                case 0x71:
                case 0x72:
                case 0x73:
                case 0x74:
                case 0x75:
                case 0x76:
                case 0x77:
                case 0x78:
                case 0x79:
                case 0x7A:
                case 0x7B:
                case 0x7C:
                case 0x7D:
                case 0x7E:
                case 0x7F:
                    if (NumBytes(message) == 3) {
                        switch (ByteVal(message, 2)) {
                            // message[3] is the second hex character of byte 1, so the slot
                            // appears as one hex digit.
                            case 0x00: return ("Set Up Periodic Message: Turn On #" + message[3]);
                            case 0x01: return ("Set Up Periodic Message: Turn Off #" + message[3]);
                            case 0x10: return ("Set Up Periodic Message: Delete #" + message[3]);
                            case 0x20: return ("Set Up Periodic Message: Delete All Off");
                            case 0x30: return ("Set Up Periodic Message: Delete All");
                            default: return ("Set Up Periodic Message: Undefined");
                        }
                    }
                    else if (NumBytes(message) > 4) {
                        // Byte 2 is the slot status, where 0 is On and 1 is Off; any other value
                        // shows "Undef.". Four-byte frames match neither length test and fall
                        // through to spaced bytes.
                        yes_no = (ByteVal(message, 2) == 0) ? "On" : ((ByteVal(message, 2) == 1) ? "Off" : "Undef.");
                        sb.AppendFormat("Set Up Periodic Message: #{0} - Status: {1}", message[3], yes_no);
                        // Bytes 3-4 form a big-endian period in milliseconds, where 0 means send
                        // once; 0x01 0xF4 shows "Rate: 500ms".
                        if (ByteVal(message, 3) == 0 && ByteVal(message, 4) == 0)
                            sb.Append("  Rate: One-Time");
                        else
                            sb.Append("  Rate: " + ((ByteVal(message, 3) << 8) | ByteVal(message, 4)) + "ms");
                        // The payload starts at character 10, byte 5; a five-byte frame yields an
                        // empty data field.
                        sb.Append("  Data: " + SpacedBytes(message.Substring(10, (message.Length - 10))));
                        return sb.ToString();
                    }
                    else
                        return SpacedBytes(message);

                // Reset is reported whatever the length, as are the fixed status codes 0x85 to
                // 0x89 below.
                case 0x80:
                    return ("Reset");

                // Error codes 128-132 have fixed texts; any other third byte shows "Undefined".
                case 0x82:
                    if (NumBytes(message) == 3) {
                        switch (ByteVal(message, 2)) {
                            case 128: return ("Config Command Error: Command ID invalid");
                            case 129: return ("Config Command Error: UART Tx Buffer Full");
                            case 130: return ("Config Command Error: UART Rx Overrun");
							case 131: return ("Config Command Error: Receive message length error");
							case 132: return ("Config Command Error: Have not read previous message");
                            default: return ("Config Command Error: Undefined");
                        }
                    }
                    else
                        return SpacedBytes(message);

                case 0x85:
                    return ("Internal FRAM Buffer Full");

                case 0x86:
                    return ("Time Stamp OFF");

                case 0x87:
                    return ("Time Stamp ON");

                case 0x88:
                    return ("Echo Tx ON");

                case 0x89:
                    return ("Echo Tx OFF");

                case 0x90:
                    // Bytes 2-3 give the period in milliseconds, big-endian, and the data starts
                    // at byte 4; 0x03 0xE8 gives "Rate: 1000ms".
                    if (NumBytes(message) > 5)
                        return ("Start Periodic Message - Rate: " + ((ByteVal(message, 2) << 8) | (ByteVal(message, 3))) + "ms  Data: " + SpacedBytes(message.Substring(8, (message.Length - 8))));
                    else
                        return SpacedBytes(message);

                case 0x91:
                    return ("Stop Periodic Message");

                // Every byte after the command is cast to a character, so the version text is
                // assumed to be single-byte characters.
                case 0x92:
                    for (i = 2; i < NumBytes(message); i++) {
                        sb.Append((char)ByteVal(message, i));
                    }
                    return ("Version: " + sb.ToString());

                case 0xA0:
                    return ("Clear Operation Warning Code");

                // A bare two-byte frame means no warning; codes 1 and 2 have fixed texts, and any
                // other code is turned into a bus name by MainForm.GetBusType.
                case 0xA1:
                    if (NumBytes(message) == 2)
                        return "Report Operation Warning Code: None";
                    else if (NumBytes(message) == 3)
                    {
                        if (ByteVal(message, 2) == 1)
                            return ("Report Operation Warning Code: Loop overrun detected");
                        else if (ByteVal(message, 2) == 2)
                            return ("Report Operation Warning Code: USB buffer full detected");
                        else
                            return "Report Operation Warning Code: " + pApp.GetBusType(ByteVal(message, 2));
                    }
                    else
                        return SpacedBytes(message);

                // Only the values 3, 12 and 15 have texts; other values and other lengths are
                // shown as spaced bytes.
                case 0xA2:
                    if (NumBytes(message) == 3)
                    {
                        switch (ByteVal(message, 2))
                        {
                            case 3: return ("Selecting Host Communication Protocol: RS232");
                            case 12: return ("Selecting Host Communication Protocol: USB");
                            case 15: return ("Selecting Host Communication Protocol: RS232 & USB");
                            default: return SpacedBytes(message);
                        }
                    }
                    else
                        return SpacedBytes(message);

                // The else governs only the Append; the loop and return below run for every frame
                // longer than two bytes, because the two-byte case has already returned.
                case 0xA3:
                    if (NumBytes(message) == 2)
                        return ("Disabling all vehicle buses");
                    else
                        sb.Append("Disabling all vehicle buses except:");
                        // Each remaining byte is listed as raw hex; "08 A3 01 05" gives "Disabling
                        // all vehicle buses except: 01 05".
                        for (m = 2; m < NumBytes(message); m++)
                        {
                            sb.Append(" " + ByteStr(message, m));
                        }
                        return sb.ToString();

                // Like the version command, each byte from index 2 becomes one character of the
                // serial number.
                case 0xA5:
                    for (n = 2; n < NumBytes(message); n++)
                    {
                        sb.Append((char)ByteVal(message, n));
                    }
                    return ("Serial Number: " + sb.ToString());

                case 0xA8:
                    if (NumBytes(message) == 3) {
                        // Masking to the two low bits leaves only 0-3, so one of the four cases
                        // always matches and the upper bits are ignored.
                        switch (ByteVal(message, 2) & 0x03) {
                            case 0: return ("Trig Out: No Action");
                            case 1: return ("Trig Out: Set Line Low (0 volt)");
                            case 2: return ("Trig Out: Set Line High (5 volt)");
                            case 3: return ("Trig Out: Toggle Line");
                            default: return string.Empty;

                        }
                    }
                    else
                        return SpacedBytes(message);

                // The length selects the form: three bytes set the mode, five report a marker with
                // bytes 3-4, and six report an edge with bytes 4-5.
                case 0xA9:
                    if (NumBytes(message) == 3) {
                        switch (ByteVal(message, 2) & 0x03) {
                            case 0: return ("Trig In: Disable");
                            case 1: return ("Trig In: Enable Marker");
                            case 2: return ("Trig In: Enable Edge Detection");
                            case 3: return ("Trig In: Disable");
                            default: return string.Empty;
                        }
                    } else if (NumBytes(message) == 5) {
                        // In the marker form, byte 2 is not shown; only bytes 3 and 4 are printed.
                        return string.Format("Trig In: Marker - Bytes: {0} {1}", ByteStr(message, 3), ByteStr(message, 4));
                    } else if (NumBytes(message) == 6) {
                        // Byte 3 equal to 0xAA is reported as a rising edge; any other value is
                        // reported as falling.
                        string edge = ByteVal(message, 3) == 0xAA ? "Rising" : "Falling";
                        return string.Format("Trig In: Edge: {0} - Bytes: {1} {2}", edge, ByteStr(message, 4), ByteStr(message, 5));
                    } else
                        return SpacedBytes(message);

                // Self-test report: 0xFC-0xFF are status codes, and any smaller value is the
                // passing pin number, shown in decimal.
                case 0xBE:
                    if (NumBytes(message) == 3) {
                        switch (ByteVal(message, 2)) {
                            case (0xFC): return ("Illegal Command");
                            case (0xFD): return ("Test In Progress");
                            case (0xFE): return ("Test Not Defined");
                            case (0xFF): return ("Test Failed");
                            // Pin numbers appear in decimal, so 0x0C is shown as "Pin # 12".
                            default: return ("Test Passed On Pin # " + ByteVal(message, 2));

                        }
                    }
                    else
                        return SpacedBytes(message);

                // The trigger on and off codes are reported whatever the frame length.
                case 0xF0: return ("Trigger On");

                case 0xF1: return ("Trigger Off");

                // Unlisted configuration codes keep the ID byte in the spaced output.
                default:
                    return SpacedBytes(message);
            }
        }

        #region Keyword82 Responses

        /// <summary>
        /// Decodes Keyword 82 bus responses: byte 1 is 0x01 for an error report, 0xD2 for
        /// diagnostic mode entry, and otherwise byte 2 is a service code.
        /// </summary>
        private string Decode_KW82Msg(string message) {
            string returnString = "";

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            // Checked after the echo removal, so a frame made only of an ID and an echo is
            // reported as too short.
            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            // Byte 1 selects error report, diagnostic mode, or a service decoded from byte 2.
            switch (ByteVal(message, 1))
            {
                // The error code in byte 2 takes the values 1-3; anything else shows "Invalid
                // Error Code".
                case 0x01: //Error messages
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);

                    switch (ByteVal(message, 2))
                    {
                        case 0x01: returnString = "Keyword Timed Out"; break;
                        case 0x02: returnString = "Out Of Sync/Bad Checksum"; break;
                        case 0x03: returnString = "No Sync On Init"; break;
                        default: returnString = "Invalid Error Code"; break;
                    }
                    return returnString;

                // Diagnostic mode entry is reported without showing any further bytes.
                case 0xD2: //InitDiag mde
                    returnString = "Initiate Diagnostic Mode";
                    return returnString;

                default:
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);

                    // Service codes with no entry leave returnString empty, so only the spaced
                    // bytes are shown.
                    switch (ByteVal(message, 2))
                    {
                        case 0xA0: returnString = "ECU Identification"; break;
                        case 0x20: returnString = "Read RAM"; break;
                        case 0x21: returnString = "Read EEPROM"; break;
                        case 0xB2: returnString = "End of Diagnostics"; break;
                        // For 0xCF, byte 3 is the sub-command; codes not listed also leave the
                        // name empty.
                        case 0xCF: //Technician 2 Msgs
                            if (NumBytes(message) < 4)
                                return SpacedBytes(message);

                            switch (ByteVal(message, 3))
                            {
                                case 0x26: returnString = "Set Test Flags"; break;
                                case 0x27: returnString = "Load System Inputs"; break;
                                case 0x28: returnString = "Audio Update"; break;
                                case 0x2A: returnString = "Read Via Offest"; break;
                                case 0x2D: returnString = "Read/Write IIC"; break;
                                case 0x2E: returnString = "Write Via Offset"; break;
                                case 0x2F: returnString = "Module Reset"; break;
                                case 0x35: returnString = "Write RAM/EEPROM"; break;
                            }
                            break;
                    }

                    // After the length check above this always holds, so the bytes from index 1 on
                    // follow the name; "14 05 20 00 10" gives "Read RAM  05 20 00 10".
                    if (NumBytes(message) > 2)
                        returnString = returnString + "  " + SpacedBytes(message.Substring(2, (message.Length - 2)));

                    return returnString;
            }
        }

        /// <summary>
        /// Decodes Keyword 82 commands: byte 1 picks send-once, continuous send, diagnostic
        /// initiation or monitor mode.
        /// </summary>
        private string Decode_KW82Cmd(string message) {
            long num = 0;

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 1)
                return "Message Too Short: " + SpacedBytes(message);

            // Unlisted command codes return the frame as given, without spacing.
            switch (ByteVal(message, 1))
            {
                case 0x00: return "Send Once";
                case 0x01: return "Send Contiuosly";

                case 0x02: //InitiateDiag
                    string InitDiag = "Initiate Diagnostic Mode";
                    if (NumBytes(message) > 6)
                    {
                        // The baud rate is 9600 divided by the 16-bit value in bytes 5-6, plus 0.5
                        // and truncated, which rounds to nearest: 0x0002 gives 4800 and 0x0003
                        // gives 3200.
                        num = (long)(9600.0 / ((ByteVal(message, 5) * 256) + ByteVal(message, 6)) + 0.5);
                        InitDiag += "  Addr=" + ByteStr(message, 2) + " Key1=" + ByteStr(message, 3) + " Key2=" + ByteStr(message, 4) + " Init Baud=" + num;
                    }
                    return InitDiag;

                case 0x03: return "Enter Monitor Mode";

                default:
                    return message;
            }
        }

        #endregion

        #region IIC
        /// <summary>
        /// Decodes IIC frames: byte 1 is the device address with bit 0 as the read flag, and the
        /// data follows it; a completion byte may add a bus condition.
        /// </summary>
        private string Decode_IIC(string message) {
            string interpretedstring = "";
            byte completionCode = 0;

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 3)
                return "Message Too Short: " + SpacedBytes(message);

            // When MainForm says this ID carries a completion byte, the last byte is saved and
            // removed before the address and data are read.
            if (pApp.HasCompletionCode(ByteVal(message, 0)) && (NumBytes(message) >= 3)) {
                completionCode = ByteVal(message, NumBytes(message) - 1);
                message = message.Remove(message.Length - 2, 2);
            }

            // Bit 0 of the completion byte takes precedence over bit 1; the condition is shown
            // only when no data bytes remain.
            if ((completionCode & 1) == 0x01)
                interpretedstring = "Repeated Start Condition";
            else if ((completionCode & 2) == 0x02)
                interpretedstring = "NACK received in message";

            // An odd address byte is a read; with no completion byte, "20 A0 12 34" gives "Write
            // Addr: A0 Data: 12 34".
            if ((ByteVal(message, 1) & 1) == 1) {
                return "Read Addr: " + ByteStr(message, 1) + "  Data: " + ((NumBytes(message) > 2) ? SpacedBytes(message.Substring(4)) : (" " + interpretedstring));
            }
            else {
                return "Write Addr: " + ByteStr(message, 1) + " Data: " + ((NumBytes(message) > 2) ? SpacedBytes(message.Substring(4)) : (" " + interpretedstring));
            }
        }
        #endregion

        #region Keyword2000 Messages

        /// <summary>
        /// Decodes Keyword 2000 messages with a standard format byte; only physical addressing (top
        /// two bits of byte 1 equal to 10) is split into header fields.
        /// </summary>
        private string Decode_Keyword2000Msg(string message) {

            string messageType;
            // The unstripped copy is used for the header fields and fallbacks; it matches the
            // stripped frame at those early positions but still holds the echo at its end.
            string tempMessage = message;

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            //Physical addressing
            if (((ByteVal(tempMessage, 1) & 0xC0)) == 0x80) { //3 byte header

                // Fewer than four bytes cannot hold format, target and source, so the bytes after
                // the ID are shown raw.
                if (NumBytes(message) < 4)
                    return SpacedBytes(tempMessage.Substring(2, (tempMessage.Length - 2)));


                // Byte 1 is the format byte, byte 2 the target address and byte 3 the source
                // address.
                messageType = "FMT:" + ByteStr(tempMessage, 1) + "  TAR:" + ByteStr(tempMessage, 2) + "  SRC:" + ByteStr(tempMessage, 3);

                //response or config
                if ((ByteVal(message, 1) & 0x3F) > 0) {
                    // A nonzero length in the low six bits of the format byte means there is no
                    // separate length byte, so the SID is byte 4 and the data runs from byte 5 to
                    // the checksum.
                    if (NumBytes(message) < 5)
                        return messageType;

                    // A five-byte frame shows the SID label with an empty data field.
                    messageType = messageType + "  SID:" + ByteStr(message, 4) + "  DATA:";

                    if (NumBytes(message) < 6)
                        return messageType;

                    // The data runs from byte 5 up to, but not including, the last byte; with "28
                    // 82 10 F1 21 0C 5A" it is "0C" and the checksum is "5A".
                    messageType = messageType + SpacedBytes(message.Substring(10, message.Length - 12));

                }
                else {
                    // A zero length field means byte 4 is a separate length byte, so every later
                    // field moves one byte on.
                    if (NumBytes(message) < 6)
                        return messageType;

                    // Here the SID is byte 5, the byte after the separate length byte.
                    messageType = messageType + "  SID:" + ByteStr(message, 5) + "  DATA:";

                    //no data in this message, just return
                    if (NumBytes(message) < 7)
                        return messageType;

                    // The data runs from byte 6 to the byte before the checksum.
                    messageType = messageType + SpacedBytes(message.Substring(12, (message.Length - 14)));
                }

                // The checksum is the last byte once the echo is stripped.
                messageType = messageType + "  CS:" + ByteStr(message, (NumBytes(message) - 1));
            }
            else
                messageType = SpacedBytes(tempMessage.Substring(2, (tempMessage.Length - 2)));

            // Frames that are not physically addressed are shown as raw bytes from the unstripped
            // copy, echo included.
            return messageType;
        }

        /// <summary>
        /// Decodes the Ford 9141 variant of Keyword 2000, where the high digit of byte 1 gives the
        /// length and bytes 2 and 3 are the target and source.
        /// </summary>
        private string Decode_Keyword2000FordMsg(string message) {

            string messageType = "";
            // The unstripped copy supplies the header, the length and the validity test; the
            // stripped frame sets where the data and checksum end.
            string tempMessage = message;

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            // Four bytes are needed before the length digit, target and source can all be read.
            if (NumBytes(tempMessage) < 4)
                return SpacedBytes(tempMessage);

            int messageLen;

            //make sure we are only trying to decode real messages.
            //if improperly decoded, they don't always contain a length value so we need
            //to double check that length is a valid value and report it if decode with error.
                                                     
            messageType = "LEN:" + tempMessage.Substring(2, 1).PadLeft(2, '0') + "  TAR:" + ByteStr(tempMessage, 2) + "  SRC:" + ByteStr(tempMessage, 3);

            // The length is a single hex digit, the high nibble of byte 1, so it ranges from 0 to
            // 15; byte 1 of 0x41 gives 4.
            messageLen = System.Convert.ToInt32(tempMessage.Substring(2, 1), 16);

            // A length larger than the bytes after the ID and the length byte means the frame does
            // not fit this layout, so a hint to pick the other decoder is returned.
            if (messageLen > (NumBytes(tempMessage) - 2))
            {
                return "Invalid message length.  Please make sure you selected the proper KW2000 Decode routine.";
            }

            // Byte 4 is not shown; for lengths above three the data runs from byte 5 to the byte
            // before the checksum of the stripped frame.
            if (messageLen > 3)    //if length is greater than three, there is more than the App ID in the data field. Otherwise the data field will be zero
                   messageType = messageType + "  DATA:" + SpacedBytes(tempMessage.Substring(10, message.Length - 12));
            
            // The checksum is the last byte of the stripped frame, taken as text.
            messageType = messageType + "  CS:" + message.Substring(message.Length - 2, 2);

            return messageType;
        }

        #endregion

        /// <summary>
        /// Decodes Keyword 2000 interface commands: byte 1 selects the setting and byte 2,
        /// sometimes with byte 3, gives its value.
        /// </summary>
        private string Decode_Keyword2000Cmd(string message) {
            string sOutputMessage = "";

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 1)
                return "Message Too Short: " + SpacedBytes(message);

            // Sub-values with no case leave the output empty, and the empty string is returned as
            // the result.
            switch (ByteVal(message, 1)) {
                case 0x00: //WuP status
                    sOutputMessage = "Init: Fast Wake up Pattern (WuP) Detected";
                    break;
                case 0x01: //Error Status
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);

                    // Each error is matched as a single bit value, so a status with two bits set,
                    // such as 0x03, produces no text.
                    switch (ByteVal(message, 2)) {
                        case 0x01: sOutputMessage = "Timeout: P1 (ECU inter byte time > 20 ms)"; break;
                        case 0x02: sOutputMessage = "Timeout: P2 (time between Tester/ECU > 50 ms)"; break;
                        case 0x04: sOutputMessage = "Timeout: P3 (time between ECU/Tester > 5000 ms)"; break;
                        case 0x08: sOutputMessage = "Error: Checksum Incorrect!"; break;
                        case 0x10: sOutputMessage = "Arbitration Failure / Error"; break;
                        case 0x20: sOutputMessage = "Receive Buffer Overflow Error"; break;
                        case 0x40: sOutputMessage = "Receive Framing Error"; break;
                        case 0x80: sOutputMessage = "Timeout: P4 (TESTER inter byte time > 20ms)"; break;
                    }
                    break;
                case 0x02: //Tester Address
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    sOutputMessage = "Set Tester Address: 0x" + ByteStr(message, 2);
                    break;
                case 0x03: //ECU Address
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    sOutputMessage = "Set ECU Address: 0x" + ByteStr(message, 2);
                    break;
                case 0x04: //Keep alive msg
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Disable P1 & P2 Error Reporting"; break;
                        case 0x01: sOutputMessage = "Enable P1 & P2 Error Reporting"; break;
                    }
                    break;
                case 0x05: //Forced Checksum Value
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Disable Forced Checksum Transmission"; break;
                        case 0x01: sOutputMessage = "Enable Forced Checksum Transmission with value: 0x" + ByteStr(message, 3); break;
                    }
                    break;
                case 0x06: //Used to activate tester-to-ECU or ECU-to-ECU comm
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Activate Tester-to-Node Comm"; break;
                        case 0x01: sOutputMessage = "Activate Node-to-Node Comm"; break;
                    }
                    break;
                case 0x07: //Function or Physical Addressing
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Format Byte Indicates Physical Addressing"; break;
                        case 0x01: sOutputMessage = "Format Byte Indicates Functional Addressing"; break;
                    }
                    break;
                // Byte 2 picks whether the length is carried in the format byte; other values
                // leave the text empty.
                case 0x08:
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Length Not in Format Byte"; break;
                        case 0x01: sOutputMessage = "Length Included in Format Byte"; break;
                    }
                    break;
                // Codes 0-5 map to fixed rates, and any other code yields an empty string.
                case 0x09: //Set I/O baud to 10.4kBd  9600  19200  38400  57600  and 115200 Baud
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Set Baud = 10400 Baud"; break;
                        case 0x01: sOutputMessage = "Set Baud = 9600 Baud"; break;
                        case 0x02: sOutputMessage = "Set Baud = 19200 Baud"; break;
                        case 0x03: sOutputMessage = "Set Baud = 38400 Baud"; break;
                        case 0x04: sOutputMessage = "Set Baud = 57600 Baud"; break;
                        case 0x05: sOutputMessage = "Set Baud = 115200 Baud"; break;
                    }
                    break;
                case 0x0A: //Set low time length of fast_init waveform
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    sOutputMessage = "Set Low Time of Fast Init Wafeform: " + ByteVal(message, 2) + "msec";
                    break;
                case 0x0B: //Additional Timing Parameters
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    // The P3 minimum is byte 3 in milliseconds; the maximum scales byte 3 by 256,
                    // so 0x14 gives 5120 ms.
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Set P3 Minimum Time:" + ByteVal(message, 3) + "ms"; break;
                        //P3 up to 65536ms
                        case 0x01: sOutputMessage = "Set P3 Maximum Time:" + (ByteVal(message, 3) * 256) + "ms"; break;
                    }
                    break;
                // Only a byte 2 of 0x00 produces text, because P4 has a minimum setting only.
                case 0x0C: //Additional Timing Parameters
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    if (ByteVal(message, 2) == 0x00) {
                        sOutputMessage = "Set P4 Minimum Time:" + ByteVal(message, 3) + "ms";
                    }
                    //P4 only a minumum time
                    break;
                case 0x0D: //Enable or Disable Start Communcations Message
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Enable Start Communcations Message"; break;
                        case 0x01: sOutputMessage = "Disable Start Communications Message"; break;
                    }
                    break;
                case 0x0E: //Functional Addressing Info
                    if (NumBytes(message) < 3)
                        return SpacedBytes(message);
                    switch (ByteVal(message, 2)) {
                        case 0x00: sOutputMessage = "Disable Force Format Byte"; break;
                        case 0x01: sOutputMessage = "Enable Force Format Byte with value: " + ByteVal(message, 3); break;
                    }
                    break;
                // Unknown commands show every byte after the ID, spaced.
                default:
                    sOutputMessage = SpacedBytes(message.Substring(2, (message.Length - 2)));
                    break;
            }
            return sOutputMessage;
        }
		
		#region IDB
		/// <summary>
		/// Decodes IDB frames whose fields are packed across bytes 1-3, then appends the raw header
		/// bytes and any errors from the trailing status byte.
		/// </summary>
		private string Decode_IDBMsg(string message) {
			byte sourceID = 0;
            byte destinationID = 0;
            byte deviceType = 0;
            byte responsecode = 0;
            byte statusresponse = 0;
            byte sequence = 0;
            byte connectionnum = 0;
            byte errorstatus = 0;
            string destIDstring = "";
            string messagetype = "";

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 4)
                return "Message Too Short: " + SpacedBytes(message);

            // The source ID is the inverted low nibble of byte 1: 0x0D gives ~0x0D & 15 = 2, and
            // 0x00 gives 15.
            sourceID = (byte)(~ByteVal(message, 1) & 15);
            // The destination ID is the inverted bits 2-5 of byte 2; 15 on both sides marks a
            // broadcast in the control cases.
            destinationID = (byte)(~(ByteVal(message, 2) / 4) & 15);
            // The device type takes bits 6-7 of byte 3 as its low two bits and bits 0-1 of byte 2
            // as bits 2-3; byte 2 = 0x00 with byte 3 = 0x40 gives 1, a JOIN.
            deviceType = (byte)((ByteVal(message, 3) / 64) | (((ByteVal(message, 2) * 4) & 12)));
            // (byte 2 * 4) & 7 keeps only bit 0 of byte 2 as bit 2, and bits 6-7 of byte 3 give
            // bits 0-1; byte 2 = 0x01 with byte 3 = 0x80 gives 6, DATACONT.
            responsecode = (byte)((((ByteVal(message, 2) * 4)) & 7) | ((ByteVal(message, 3) / 64) & 3));
            // Bit 3 of byte 2, so the value is 0 or 8; 0 means the data frame is addressed to all
            // nodes.
            connectionnum = (byte)((ByteVal(message, 2)) & 8);

            // Bit 4 of byte 1 clear marks a control frame keyed by device type; set marks a data
            // frame keyed by response code.
            if ((ByteVal(message, 1) & 16) == 0) {
                // Device types 5 and 6 and values above 7 have no case, so only the raw bytes
                // follow.
                switch (deviceType) {

                    case 0: {
                            if (sourceID == 15 && destinationID == 15) {
                                messagetype = "BUSRESET Src:NA Dest:All ";
                            }
                            else {
                                messagetype = "DEVRESET Src:" + sourceID.ToString("X2") + " Dest:" + destinationID.ToString("X2") + "All ";
                            }
                        }
                        break;
                    case 1: {
                            messagetype = "JOIN     Src:" + sourceID.ToString("X2") + " Dest:All ";
                        }
                        break;
                    case 2: {
                            messagetype = "JNAK     Src:NA Dest:" + destinationID.ToString("X2") + " ";
                        }
                        break;
                    case 3: {
                            if (sourceID == 15 && destinationID == 15) {
                                messagetype = "HIGH PRIORITY STATREQ Src:NA Dest:All ";
                            }
                            else {
                                messagetype = "STATREQ  Src:" + sourceID.ToString("X2") + " Dest:All ";
                            }
                        }
                        break;
                    case 4: {
                            messagetype = "STATRPT  Src:" + sourceID.ToString("X2") + " Dest:All ";
                        }
                        break;
                    case 7: {
                            messagetype = "LEAVE    Src:" + sourceID.ToString("X2") + " Dest:All ";
                        }
                        break;

                }
                // Shows bytes 1 through the byte before the status, leaving out the ID and the
                // status byte.
                messagetype += SpacedBytes(message.Substring(2, message.Length - 4));

            }
            else {


                // With the connection bit clear the destination is shown as "All" rather than as a
                // number.
                if (connectionnum == 0) {
                    destIDstring = "All";
                }
                else {
                    destIDstring = destinationID.ToString("X2");
                }

                // Response codes 0 and 3 have no case, so the line holds only the raw bytes and
                // status.
                switch (responsecode) {

                    case 1: {
                            messagetype = "NAK      Src:" + sourceID.ToString("X2") + " Dest:" + destIDstring + " ";
                        }
                        break;

                    case 2: {
                            messagetype = "ACK      Src:" + sourceID.ToString("X2") + " Dest:" + destIDstring + " ";
                        }
                        break;

                    case 4: {
                            messagetype = "SGLFRAME Src:" + sourceID.ToString("X2") + " Dest:" + destIDstring + " ";
                        }
                        break;

                    case 5: {
                            messagetype = "DATAEND  Src:" + sourceID.ToString("X2") + " Dest:" + destIDstring + " ";
                        }
                        break;

                    case 6: {
                            // The sequence number is bits 2-5 of byte 3.
                            sequence = (byte)((ByteVal(message, 3) / 4) & 15);
                            messagetype = "DATACONT Src:" + sourceID.ToString("X2") + " Dest:" + destIDstring + "Seq:" + sequence.ToString("X2") + " ";
                        }
                        break;

                    case 7: {
                            // Bit 5 of byte 3 separates a data start (set) from a
                            // resynchronisation (clear) within response code 7.
                            errorstatus = (byte)((ByteVal(message, 3) / 32) & 1);
                            if (errorstatus == 1) {
                                messagetype = "DATASTRT Src:" + sourceID.ToString("X2") + " Dest:" + destIDstring + " ";
                            }
                            else {
                                messagetype = "RESYNCH  Src:" + sourceID.ToString("X2") + " Dest:" + destIDstring + " ";
                            }
                        }
                        break;
                }
                messagetype += SpacedBytes(message.Substring(2, message.Length - 4));

            }

            // The last byte is the receive status, whose low three bits give the error type.
            statusresponse = ByteVal(message, NumBytes(message) - 1);
            // Values 0 and 7 of the error field add nothing to the line.
            switch (statusresponse & 7) {
                case 1: messagetype += " Stuff Error"; break;
                case 2: messagetype += " Form Error"; break;
                case 3: messagetype += " Ack Error"; break;
                case 4: messagetype += " Bit1 Error"; break;
                case 5: messagetype += " Bit0 Error"; break;
                case 6: messagetype += " CRC Error"; break;
            }
            // Bits 6 and 7 are separate warnings and can both be added after the error type.
            if ((statusresponse & 64) == 64) {
                messagetype += " Warning...Adnormal rate of Errors";
            }
            if ((statusresponse & 128) == 128) {
                messagetype += " Warning...Adnormal rate of Errors.  Transmmit will be disabled.";
            }

            return messagetype;
        }
		
		/// <summary>
		/// Decodes IDB interface commands for connect, disconnect and monitor mode.
		/// </summary>
		private string Decode_IDBCmd(string message) {
			string sOutputMessage = "";

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            switch (ByteVal(message, 1)) {
                case 1:
                    sOutputMessage = "Connect to IDB Bus";

                    // Only an exact four-byte connect frame shows byte 2 as the address.
                    if (NumBytes(message) == 4) {
                        sOutputMessage = sOutputMessage + " using Address: " + ByteStr(message, 2);
                    }

                    break;

                case 2:
                    sOutputMessage = "Disconnect from IDB Bus";
                    break;

                case 4:
                    sOutputMessage = "Enter Monitor Mode";
                    break;

                default:
                    sOutputMessage = SpacedBytes(message);
                    break;
            }
            return sOutputMessage;
		}
		#endregion
		
		#region ACP
		/// <summary>
		/// Decodes ACP frames using names from acpdecode.csv: byte 1 is the message style, byte 3
		/// the source, byte 4 the data selector, and the last byte a status.
		/// </summary>
		private string Decode_ACPMsg(string message) {
            string decodedString = "";
            byte messageStyle = 0;
            byte sourceAddress = 0;
            byte datatwo = 0;
            byte status = 0;
            // The file is read on first use; a failure returns an error line and leaves
            // ACPTableBuilt false, so the next ACP frame reads it again.
            if (!ACPTableBuilt) {
                // New arrays are made before the file is opened, so every load starts from empty
                // tables.
                ACPStrNodeTable = new string[256];
                ACPStrDecodeTable = new string[256][];
                StreamReader sr = null;
                try {
                    // The file must hold 256 node-name lines followed by 256 decode rows; running
                    // out of lines makes ReadLine return null, the Trim call then throws, and the
                    // catch below reports the file as corrupt.
                    sr = File.OpenText(pApp.ApplicationDirectory + CSV_acpDecode);
                    // Line i names node address i, and it is used for both the source and the
                    // "To:" address.
                    for (int i = 0; i < 256; i++) {
                        ACPStrNodeTable[i] = sr.ReadLine().Trim();
                    }
                    // Each row has 257 slots: a label in slot 0, then the text for data values 0
                    // to 255 in slots 1 to 256.
                    for (int i = 0; i < 256; i++) {
                        ACPStrDecodeTable[i] = new string[257];
                        string s1;
                        s1 = sr.ReadLine().Trim();
                        // CopyTo throws when a row has more than 257 fields. Missing fields stay
                        // null.
                        s1.Split(',').CopyTo(ACPStrDecodeTable[i], 0);
                    }
                    sr.Close();
                }
                catch {
                    if (sr != null)
                        sr.Close();
                    // The reader is closed before returning so that a failed load does not keep
                    // the file open.
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\acpdecode.csv not found or corrupt.)";
                }
                // Set only after both sections have been read without an exception.
                ACPTableBuilt = true;
            }
            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            // Five bytes are needed for the style, target, source and data selector, which are
            // read by fixed index.
            if (NumBytes(message) < 5)
                return "Message Too Short: " + SpacedBytes(message);

            // The message style selects the decode row; the source address and data selector are
            // read next from bytes 3 and 4.
            messageStyle = ByteVal(message, 1);
            sourceAddress = ByteVal(message, 3);
            datatwo = ByteVal(message, 4);


            // When the low three bits of the style are all set, the frame is directed to the node
            // in byte 2 and byte 4 is shown as its mode.
            if ((ByteVal(message, 1) & 0x07) == 0x07) {
                decodedString = "  Mode:" + ByteStr(message, 4);
                decodedString = " To:" + ACPStrNodeTable[ByteVal(message, 2)] + decodedString;
            }
            else {
                // Otherwise the row for the style gives its label in slot 0 and the text for the
                // data selector in slot datatwo + 1, so a selector of 0xFF reads slot 256.
                decodedString = " " + ACPStrDecodeTable[messageStyle][0] + " " + ACPStrDecodeTable[messageStyle][datatwo + 1];
            }

            // Frames longer than nine bytes drop the decoded text in favour of all bytes, followed
            // by the data from byte 5 to the fourth byte from the end.
            if (NumBytes(message) > 9) {
                decodedString = SpacedBytes(message) + "  Data:" + SpacedBytes(message.Substring(10, (message.Length - 16)));
            }

            // The source node name is always placed before the rest of the line.
            decodedString = "S:" + ACPStrNodeTable[sourceAddress] + " " + decodedString;
            // The last byte is taken as the ACP status.
            status = ByteVal(message, NumBytes(message) - 1);

            // Only the exact values 1, 2, 4 and 8 add an error prefix; combined bits add nothing.
            switch (status) {
                case 0x01:
                    decodedString = "Checksum Error " + decodedString; break;
                case 0x02:
                    decodedString = "No Acknowledgement Error " + decodedString; break;
                case 0x04:
                    decodedString = "Buffer Full Error " + decodedString; break;
                case 0x08:
                    decodedString = "Message Too Short Error " + decodedString; break;
            }

            return decodedString;
        }

        /// <summary>
        /// Decodes ACP tester commands; command codes other than 1 and 2 return an empty string.
        /// </summary>
        private string Decode_ACPCmd(string message) {

            string sOutputMessage = "";

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            // Command 1 needs byte 2 for the new tester ID, shown with an "h" suffix; command 2
            // restores the fixed ID.
            switch (ByteVal(message, 1)) {
                case 0x01:
                    if (NumBytes(message) < 3) {
                        return SpacedBytes(message);
                    }
                    sOutputMessage = "Set Test Tool ID to " + ByteStr(message, 2) + "h";
                    break;
                case 0x02:
                    sOutputMessage = "Reset Test Tool ID to F0h";
                    break;
            }

            return sOutputMessage;
        }
		#endregion
		
		#region CAN
		/// <summary>
		/// Decodes plain CAN frames: bit 7 of byte 1 chooses a 29-bit extended ID or an 11-bit
		/// standard ID, data follows the ID, and an optional completion byte adds an error.
		/// </summary>
		private string Decode_CANMsg(string message) {

            string outputMessage = "";
            byte completionCode = 0;
            // The unstripped copy is shown when the frame is too short, so the echo and completion
            // byte stay visible.
            string tempMessage = message;

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            // The completion byte is removed before the ID and data are read, so it never appears
            // as data.
            if (pApp.HasCompletionCode(ByteVal(message, 0)) && (NumBytes(message) >= 3)) {
                completionCode = ByteVal(message, NumBytes(message) - 1);
                message = message.Remove(message.Length - 2, 2);
            }

            // Bit 7 of byte 1 marks an extended frame, whose ID spans the low five bits of byte 1
            // and all of bytes 2-4.
            if ((ByteVal(message, 1) & 0x80) == 0x80) { //check for 1000 0000
                if (NumBytes(message) < 5)
                    return "Message Too Short: " + SpacedBytes(tempMessage);

                // The top part is printed without padding, followed by bytes 2-4 as text: 0x85
                // 0x12 0x34 0x56 gives "Ext ID: 5123456". A frame of exactly five bytes has no
                // data.
                outputMessage = "Ext ID: " +  (ByteVal(message, 1) & 0x1F).ToString("X") + message.Substring(4, 6) + ((NumBytes(message) == 5) ? "  (No Data)" : ("  Data: " + SpacedBytes(message.Substring(10))));
            }
            else {
                // A standard frame needs only the ID bytes, so a three-byte frame is valid and has
                // no data.
                if (NumBytes(message) < 3)
                    return SpacedBytes(tempMessage);

                // The 11-bit ID is the low three bits of byte 1 followed by byte 2: 0x03 0x45
                // gives "ID: 345".
                outputMessage = "ID: " + (((ByteVal(message, 1) & 0x07) << 8) | ByteVal(message, 2)).ToString("X") + ((NumBytes(message) == 3) ? "  (No Data)" : ("  Data: " + SpacedBytes(message.Substring(6))));
            }

            // The low three bits of the completion byte give the bus error; 0 and 7 add nothing,
            // as does a frame without a completion byte.
            switch (completionCode & 7) {
                case 0x01: outputMessage += " Stuff Error"; break;
                case 0x02: outputMessage += " Form Error"; break;
                case 0x03: outputMessage += " Ack Error"; break;
                case 0x04: outputMessage += " Bit1 Error"; break;
                case 0x05: outputMessage += " Bit0 Error"; break;
                case 0x06: outputMessage += " CRC Error"; break;
            }
            return outputMessage;
        }

        /// <summary>
        /// Decodes CAN interface commands: error reports, bit timing, single-wire mode, listen mode
        /// and transceiver selection.
        /// </summary>
        private string Decode_CANCmd(string message) {
            string sOutputMessage = "";

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 3)
                return "Message Too Short: " + SpacedBytes(message);

            int brp, tseg1, baudRate, tseg2, SAM;

            // Unlisted command codes are shown as spaced bytes, ID included.
            switch (ByteVal(message, 1)) {
                case 0x00: {
                        sOutputMessage = "CAN Error:  ";
                        // Values 0 and 7 of the error field replace the whole line with the raw
                        // bytes.
                        switch (ByteVal(message, 2) & 7) {
                            case 0x01: sOutputMessage = sOutputMessage + "Stuff Error"; break;
                            case 0x02: sOutputMessage = sOutputMessage + "Form Error"; break;
                            case 0x03: sOutputMessage = sOutputMessage + "Ack Error"; break;
                            case 0x04: sOutputMessage = sOutputMessage + "Bit1 Error"; break;
                            case 0x05: sOutputMessage = sOutputMessage + "Bit0 Error"; break;
                            case 0x06: sOutputMessage = sOutputMessage + "CRC Error"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }

                case 0x01: {
                        // BRP is the low six bits of byte 2; TSEG1 is the low nibble of byte 3,
                        // TSEG2 is bits 4-6, and bit 7 is the sampling flag.
                        brp = (ByteVal(message, 2) & 0x3F);
                        tseg1 = (ByteVal(message, 3) & 0x0F);
                        tseg2 = (ByteVal(message, 3) & 0x70) / 16;
                        SAM = ((ByteVal(message, 3) & 0x80) == 0x80) ? 1 : 0;
                        // With SAM set the divisor is multiplied by 8. For brp 4 and byte 3 of
                        // 0x2A (TSEG1 10, TSEG2 2), 75,000,000 / (1 * 5 * 15) gives 1,000,000 baud
                        // with an 80% sample point.
                        baudRate = 75000000 / ((SAM * 7 + 1) * (brp + 1) * (3 + tseg1 + tseg2));
                        //TSEG1 & TSEG2 affect the position of sample point
                        //sample point = (2 + TSEG1) / (3 + TSEG1 + TSEG2)
                        sOutputMessage = "Set Baud to: " + baudRate.ToString("N0") + "; sample point: " +
                            ((2 + tseg1) * 100.0 / (3 + tseg1 + tseg2)).ToString("G3") + "%";
                        break;
                    }
                case 0x02: {
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set SWCAN mode to Sleep Mode"; break;
                            case 0x01: sOutputMessage = "Set SWCAN mode to High Speed Mode"; break;
                            case 0x02: sOutputMessage = "Set SWCAN mode to High Voltage WakeUp Mode"; break;
                            case 0x03: sOutputMessage = "Set SWCAN mode to Normal Mode"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }

                case 0x03: {
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set CAN to listen and transmit mode"; break;
                            case 0x01: sOutputMessage = "Set CAN to listen only mode"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }
                case 0x04: {
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set Protocol to Dual Wire, High Speed CAN"; break;
                            case 0x01: sOutputMessage = "Set Protocol to Fault Tolerant CAN"; break;
                            // The single-wire option shows byte 3 as its mode only when the frame
                            // has one.
                            case 0x02: sOutputMessage = "Set Protocol to Single Wire CAN" + ((NumBytes(message) > 3) ? "  MODE: " + ByteStr(message, 3) : ""); break;
                            case 0x03: sOutputMessage = "Set Protocol to CAN transceiver on a daughter board"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }

                // Command codes other than 0-4 are shown as spaced bytes.
                default:
                    sOutputMessage = SpacedBytes(message);
                    break;
            }
            return sOutputMessage;
        }
		#endregion

        #region GMLAN 11-bit
        /// <summary>
        /// Decodes CAN frames in 11-bit GMLAN mode, naming standard IDs from GMLANDecode11-bit.csv;
        /// extended IDs are shown without a name.
        /// </summary>
        private string Decode_GMLan11Msg(string message) {
            byte completionCode = 0;
            string outputMessage = "";

            // The dictionary is filled once; if the file cannot be read, nothing is added, the
            // flag stays false, and an error line is returned for this frame.
            if (!GMLan11TableBuilt) {
                try {
                    string[] lines = File.ReadAllLines(pApp.ApplicationDirectory + CSV_gmlan11Decode);
                    foreach (string l in lines) {
                        // Empty fields are dropped, so a line with a doubled comma still counts as
                        // two fields.
                        string[] words = l.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Lines that do not split into exactly two fields are skipped, and for a
                        // repeated ID the first line wins.
                        if (words.Length == 2 && !GMLan11Table.ContainsKey(words[0])) {
                            GMLan11Table.Add(words[0], words[1]);
                        }
                    }

                    // Set only after every line has been processed.
                    GMLan11TableBuilt = true;
                }
                catch {
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\GMLANDecode11-bit.csv not found or corrupt.)";
                }
            }

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            // As in the plain CAN decoder, the completion byte is removed before the ID is read.
            if (pApp.HasCompletionCode(ByteVal(message, 0)) && (NumBytes(message) >= 3)) {
                completionCode = ByteVal(message, NumBytes(message) - 1);
                message = message.Remove(message.Length - 2, 2);
            }

            // Extended frames use the low five bits of byte 1 and bytes 2-4 as the ID.
            if ((ByteVal(message, 1) & 0x80) == 0x80) { //check for 1000 0000
                if (NumBytes(message) < 5)
                    return "Message Too Short: " + SpacedBytes(message);

                int headerStart = (ByteVal(message, 1) & 0x1F);
                // The top part is padded to two digits here, so the header is always eight hex
                // digits.
                string header = headerStart.ToString("X2") + message.Substring(4, 6);
                outputMessage = "Ext ID: " + header + ": " + ((NumBytes(message) == 5) ? "  (No Data)" : ("  Data: " + SpacedBytes(message.Substring(10))));
            }
            else {
                if (NumBytes(message) < 3)
                    return "Message Too Short: " + SpacedBytes(message);


                // The 11-bit ID is built as in Decode_CANMsg: the low three bits of byte 1
                // followed by byte 2.
                int ID =  (((ByteVal(message, 1) & 0x07) << 8) | ByteVal(message, 2));
                string ID_Value = ID.ToString("X");
                // The key is upper-case hex padded to four digits, 0x1F5 giving "01F5", so CSV
                // keys must be written the same way to match.
                ID_Value = ID_Value.PadLeft(4, '0');

                string ID_String = "";

                // An unknown ID leaves the name empty, and only the ID and data are shown.
                if (GMLan11Table.ContainsKey(ID_Value))
                    ID_String = GMLan11Table[ID_Value];


                

                // A three-byte frame has no data after the ID.
                outputMessage = "ID: " + ID_Value + ": " + ID_String + " " +((NumBytes(message) == 3) ? "  (No Data)" : ("  Data: " + SpacedBytes(message.Substring(6))));
            }

            // The completion byte is decoded the same way as in the plain CAN decoder.
            switch (completionCode & 7) {
                case 0x01: outputMessage += " Stuff Error"; break;
                case 0x02: outputMessage += " Form Error"; break;
                case 0x03: outputMessage += " Ack Error"; break;
                case 0x04: outputMessage += " Bit1 Error"; break;
                case 0x05: outputMessage += " Bit0 Error"; break;
                case 0x06: outputMessage += " CRC Error"; break;
            }
            return outputMessage;
        }

        /// <summary>
        /// Decodes CAN interface commands in 11-bit GMLAN mode; each case checks its own length
        /// before reading bytes.
        /// </summary>
        private string Decode_GMLan11Cmd(string message) {
            string sOutputMessage = "";

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);


            int brp, tseg1, baudRate, tseg2, SAM;

            // The cases are the same as in the plain CAN command decoder, except that there is no
            // error report case for 0.
            switch (ByteVal(message, 1)) {
                case 1: {
                        if (NumBytes(message) < 4)
                            return "Message Too Short: " + SpacedBytes(message);
                        brp = (ByteVal(message, 2) & 0x3F);
                        tseg1 = (ByteVal(message, 3) & 0x0F);
                        tseg2 = (ByteVal(message, 3) & 0x70) / 16;
                        SAM = ((ByteVal(message, 3) & 0x80) == 0x80) ? 1 : 0;
                        baudRate = 75000000 / ((SAM * 7 + 1) * (brp + 1) * (3 + tseg1 + tseg2));
                        //TSEG1 & TSEG2 affect the position of sample point
                        //sample point = (2 + TSEG1) / (3 + TSEG1 + TSEG2)
                        sOutputMessage = "Set Baud to: " + baudRate.ToString("N0") + "; sample point: " +
                            ((2 + tseg1) * 100.0 / (3 + tseg1 + tseg2)).ToString("G3") + "%";
                        break;
                    }
                case 2: {
                        if (NumBytes(message) < 3)
                            return "Message Too Short: " + SpacedBytes(message);
                        // Here 0x01 means High Voltage WakeUp and 0x02 means High Speed, the
                        // reverse of the plain CAN command decoder.
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set SWCAN mode to Sleep Mode"; break;
                            case 0x01: sOutputMessage = "Set SWCAN mode to High Voltage WakeUp Mode"; break;
                            case 0x02: sOutputMessage = "Set SWCAN mode to High Speed Mode"; break;
                            case 0x03: sOutputMessage = "Set SWCAN mode to Normal Mode"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }

                case 3: {
                        if (NumBytes(message) < 3)
                            return "Message Too Short: " + SpacedBytes(message);
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set CAN to listen and transmit mode"; break;
                            case 0x01: sOutputMessage = "Set CAN to listen only mode"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }
                case 4: {
                        if (NumBytes(message) < 3)
                            return "Message Too Short: " + SpacedBytes(message);
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set Protocol to Dual Wire, High Speed CAN"; break;
                            case 0x01: sOutputMessage = "Set Protocol to Fault Tolerant CAN"; break;
                            case 0x02: sOutputMessage = "Set Protocol to Single Wire CAN" + ((NumBytes(message) > 3) ? "  MODE: " + ByteStr(message, 3) : ""); break;
                            case 0x03: sOutputMessage = "Set Protocol to CAN transceiver on a daughter board"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }

                default:
                    sOutputMessage = SpacedBytes(message);
                    break;
            }

            return sOutputMessage;
        }
        #endregion

        #region GMLAN 29-bit

        /// <summary>
        /// Decodes CAN frames in 29-bit GMLAN mode, naming standard IDs from one CSV file and
        /// extended IDs, ignoring their last byte, from another.
        /// </summary>
        private string Decode_GMLan29Msg(string message) {
            byte completionCode = 0;
            string outputMessage = "";

            // In 29-bit mode the 11-bit IDs are looked up in GMLan2911Table, which is filled from
            // the 2911 file. Extended IDs use GMLan2929Table, which is filled from the 2929 file.
            if (!GMLan2911TableBuilt) {
                try {
                    string[] lines = File.ReadAllLines(pApp.ApplicationDirectory + CSV_gmlan2911Decode);
                    foreach (string l in lines) {
                        string[] words = l.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (words.Length == 2 && !GMLan2911Table.ContainsKey(words[0])) {
                            GMLan2911Table.Add(words[0], words[1]);
                        }
                    }

                    GMLan2911TableBuilt = true;
                }
                catch {
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\GMLANDecode2911-bit.csv not found or corrupt.)";
                }
            }

            // The second file is read only after the first has loaded, so a failure in either
            // returns an error line and the missing one is tried on the next call.
            if (!GMLan2929TableBuilt) {
                try {
                    string[] lines = File.ReadAllLines(pApp.ApplicationDirectory + CSV_gmlan2929Decode);
                    foreach (string l in lines) {
                        string[] words = l.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (words.Length == 2 && !GMLan2929Table.ContainsKey(words[0])) {
                            GMLan2929Table.Add(words[0], words[1]);
                        }
                    }

                    GMLan2929TableBuilt = true;
                }
                catch {
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\GMLANDecode2929-bit.csv not found or corrupt.)";
                }
            }

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            // The completion byte is taken off before the ID is read, as in the other CAN
            // decoders.
            if (pApp.HasCompletionCode(ByteVal(message, 0)) && (NumBytes(message) >= 3)) {
                completionCode = ByteVal(message, NumBytes(message) - 1);
                message = message.Remove(message.Length - 2, 2);
            }

            if ((ByteVal(message, 1) & 0x80) == 0x80) { //check for 1000 0000
                if (NumBytes(message) < 5)
                    return "Message Too Short: " + SpacedBytes(message);

                int headerStart = (ByteVal(message, 1) & 0x1F);
                // The eight-digit header is the low five bits of byte 1, padded to two digits,
                // followed by bytes 2-4.
                string header = headerStart.ToString("X2") + message.Substring(4, 6);

                // The last two digits become a literal lower-case "xx", so "0C1A2B3C" is looked up
                // as "0C1A2Bxx" and frames that differ only in their last byte share one name.
                string gen = header.Substring(0, header.Length - 2) + "xx";
                string gen_ID_Value = "";
                if (GMLan2929Table.ContainsKey(gen))
                    gen_ID_Value = GMLan2929Table[gen];

                outputMessage = "Ext ID: " + header + ": " + gen_ID_Value + " " + ((NumBytes(message) == 5) ? "  (No Data)" : ("  Data: " + SpacedBytes(message.Substring(10))));
            }
            else {
                if (NumBytes(message) < 3)
                    return "Message Too Short: " + SpacedBytes(message);


                // Standard IDs in this mode are built as 11-bit values exactly as in the 11-bit
                // decoder.
                int ID = (((ByteVal(message, 1) & 0x07) << 8) | ByteVal(message, 2));
                string ID_Value = ID.ToString("X");
                ID_Value = ID_Value.PadLeft(4, '0');
              

                string ID_String = "";

                // The lookup uses the four-digit upper-case key, and a miss leaves the name empty.
                if (GMLan2911Table.ContainsKey(ID_Value))
                    ID_String = GMLan2911Table[ID_Value];

                outputMessage = "ID: " + ID_Value + ": " + ID_String + " "+ ((NumBytes(message) == 3) ? "  (No Data)" : ("  Data: " + SpacedBytes(message.Substring(6))));
            }

            switch (completionCode & 7) {
                case 0x01: outputMessage += " Stuff Error"; break;
                case 0x02: outputMessage += " Form Error"; break;
                case 0x03: outputMessage += " Ack Error"; break;
                case 0x04: outputMessage += " Bit1 Error"; break;
                case 0x05: outputMessage += " Bit0 Error"; break;
                case 0x06: outputMessage += " CRC Error"; break;
            }
            return outputMessage;
        }

        /// <summary>
        /// Decodes CAN interface commands in 29-bit GMLAN mode, matching the 11-bit GMLAN command
        /// decoder case for case.
        /// </summary>
        private string Decode_GMLan29Cmd(string message) {
            string sOutputMessage = "";

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            int brp, tseg1, baudRate, tseg2, SAM;

            switch (ByteVal(message, 1)) {
                case 1: {
                        if (NumBytes(message) < 4)
                            return "Message Too Short: " + SpacedBytes(message);
                        brp = (ByteVal(message, 2) & 0x3F);
                        tseg1 = (ByteVal(message, 3) & 0x0F);
                        tseg2 = (ByteVal(message, 3) & 0x70) / 16;
                        SAM = ((ByteVal(message, 3) & 0x80) == 0x80) ? 1 : 0;
                        baudRate = 75000000 / ((SAM * 7 + 1) * (brp + 1) * (3 + tseg1 + tseg2));
                        //TSEG1 & TSEG2 affect the position of sample point
                        //sample point = (2 + TSEG1) / (3 + TSEG1 + TSEG2)
                        sOutputMessage = "Set Baud to: " + baudRate.ToString("N0") + "; sample point: " +
                            ((2 + tseg1) * 100.0 / (3 + tseg1 + tseg2)).ToString("G3") + "%";
                        break;
                    }
                case 2: {
                        if (NumBytes(message) < 3)
                            return "Message Too Short: " + SpacedBytes(message);
                        // The SWCAN codes here are ordered as in the 11-bit GMLAN command decoder.
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set SWCAN mode to Sleep Mode"; break;
                            case 0x01: sOutputMessage = "Set SWCAN mode to High Voltage WakeUp Mode"; break;
                            case 0x02: sOutputMessage = "Set SWCAN mode to High Speed Mode"; break;
                            case 0x03: sOutputMessage = "Set SWCAN mode to Normal Mode"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }

                case 3: {
                        if (NumBytes(message) < 3)
                            return "Message Too Short: " + SpacedBytes(message);
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set CAN to listen and transmit mode"; break;
                            case 0x01: sOutputMessage = "Set CAN to listen only mode"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }
                case 4: {
                        if (NumBytes(message) < 3)
                            return "Message Too Short: " + SpacedBytes(message);
                        switch (ByteVal(message, 2)) {
                            case 0x00: sOutputMessage = "Set Protocol to Dual Wire, High Speed CAN"; break;
                            case 0x01: sOutputMessage = "Set Protocol to Fault Tolerant CAN"; break;
                            case 0x02: sOutputMessage = "Set Protocol to Single Wire CAN" + ((NumBytes(message) > 3) ? "  MODE: " + ByteStr(message, 3) : ""); break;
                            case 0x03: sOutputMessage = "Set Protocol to CAN transceiver on a daughter board"; break;
                            default: sOutputMessage = SpacedBytes(message); break;
                        }
                        break;
                    }

                default:
                    sOutputMessage = SpacedBytes(message);
                    break;
            }

            return sOutputMessage;
        }

        #endregion

        #region Class2
        /// <summary>
        /// Decodes Class 2 frames using names from c2decode.csv: byte 1 is a header, byte 2 the
        /// destination, byte 3 the source, byte 4 the mode, and the last byte a receive status.
        /// </summary>
        private string Decode_Class2Msg(string message) {
            byte header = 0x00;
            byte destAddr = 0x00;
            byte srcAddr = 0x00;
            byte modeType = 0x00;
            byte status = 0x00;
            string tableString = "";
            // The file must hold 256 node names followed by 256 decode rows; any read or split
            // failure is reported, and the next frame tries the load again.
            if (!Class2TableBuilt) {
                Class2StrNodeTable = new string[256];
                Class2StrDecodeTable = new string[256][];
                try {
                    StreamReader sr = File.OpenText(pApp.ApplicationDirectory + CSV_class2Decode);
                    for (int i = 0; i < 256; i++) {
                        Class2StrNodeTable[i] = sr.ReadLine().Trim();
                    }
                    for (int i = 0; i < 256; i++) {
                        // Each row holds up to 256 fields; a row with more makes CopyTo throw, and
                        // the load is reported as corrupt.
                        Class2StrDecodeTable[i] = new string[256];
                        string temp = sr.ReadLine().Trim();
                        // Short rows leave their trailing slots null, and a null slot shows as
                        // empty text when concatenated.
                        temp.Split(',').CopyTo(Class2StrDecodeTable[i], 0);
                    }
                    sr.Close();
                }
                catch {
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\c2decode.csv not found or corrupt.)";
                }
                // Set only once both sections have loaded.
                Class2TableBuilt = true;
            }
            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            // Five bytes cover the ID, header, destination, source and mode.
            if (NumBytes(message) < 5)
                return "Message Too Short: " + SpacedBytes(message);

            header = ByteVal(message, 1);
            destAddr = ByteVal(message, 2);
            srcAddr = ByteVal(message, 3);
            modeType = ByteVal(message, 4);
            // The status is taken before any data handling; it is the last byte of the frame after
            // the echo is removed.
            status = ByteVal(message, NumBytes(message) - 1);

            // Header bit 2 marks physical addressing: the destination is named from the node table
            // and the mode is shown as hex.
            if ((ByteVal(message, 1) & 4) == 4) {
                tableString = " To:" + Class2StrNodeTable[destAddr] + " Mode:" + ByteStr(message, 4);
            }
            else {
                // For functional addressing the row is chosen by the destination byte, and the
                // column by the mode with bit 6 cleared, plus one, so modes 0x01 and 0x41 both
                // read slot 2.
                tableString = Class2StrDecodeTable[destAddr][0] + " " + Class2StrDecodeTable[destAddr][(modeType & 191) + 1];
                byte whatTable = 0;

                // Three flag bits build a 0-7 type code: mode bit 6 adds 1, header bit 0 adds 2,
                // and destination bit 0 adds 4. Mode 0x40 with an even header and an odd
                // destination gives 5, RPTF.
                if ((modeType & 0x40) == 0x40) whatTable = 1;
                if ((header & 0x01) == 0x01) whatTable |= 0x02;
                if ((destAddr & 0x01) == 0x01) whatTable |= 0x04;

                // All eight values 0-7 have labels, so the default case is never reached.
                switch (whatTable) {
                    case 0: tableString = tableString.Insert(0, " LOAD  "); break;
                    case 1: tableString = tableString.Insert(0, " MOD  "); break;
                    case 2: tableString = tableString.Insert(0, " REQ  "); break;
                    case 3: tableString = tableString.Insert(0, " RACK  "); break;
                    case 4: tableString = tableString.Insert(0, " RPT  "); break;
                    case 5: tableString = tableString.Insert(0, " RPTF  "); break;
                    case 6: tableString = tableString.Insert(0, " RQCV  "); break;
                    case 7: tableString = tableString.Insert(0, " QMON  "); break;
                    default: return SpacedBytes(message);
                }
            }

            // Header bit 1 means byte 5 is an extended address and the data starts at byte 6;
            // without byte 5 the line is marked as missing its extended address.
            if ((header & 0x02) == 0x02) {
                if (NumBytes(message) >= 6) {
                    tableString = tableString.Insert(0, " ExtAddr:" + ByteStr(message, 5) + " ");
                    if (NumBytes(message) >= 7) {
                        // The data runs to the end of the string, so the trailing status byte is
                        // shown as part of it.
                        tableString = tableString + "  Data:" + SpacedBytes(message.Substring(12));
                    }
                }
                else {
                    tableString = tableString.Insert(0, "Err No Ext Address: ");
                }
            }
            else {
                // Without an extended address the data starts at byte 5, but only frames of seven
                // or more bytes show it.
                if (NumBytes(message) > 6) {
                    tableString = tableString + "  Data:" + SpacedBytes(message.Substring(10));
                }
            }
            // The source name comes first, and any status prefix below goes in front of it.
            tableString = tableString.Insert(0, "S:" + Class2StrNodeTable[srcAddr] + " ");

            // Only one status prefix is added: overrun (bit 6) is tested first, then underrun (bit
            // 4), then bit 7 with the low two bits choosing the error kind.
            if ((status & 0x40) == 0x40) {
                tableString = tableString.Insert(0, "Receive RFIFO Overrun:");
            }
            else if ((status & 0x10) == 0x10) {
                tableString = tableString.Insert(0, "Receive Tx Underrun:");
            }
            else if ((status & 0x80) == 0x80) {
                switch (status & 0x03) {
                    case 0x00: tableString = tableString.Insert(0, "CRC Error:"); break;
                    case 0x01: tableString = tableString.Insert(0, "Incomplete Byte Error:"); break;
                    case 0x02: tableString = tableString.Insert(0, "Bit Timing Error:"); break;
                    case 0x03: tableString = tableString.Insert(0, "Class2 Break Signal:"); break;
                    default: break;
                }
            }
            return tableString;
        }

        /// <summary>
        /// Decodes Class 2 interface commands: status reports, bus speed selection and the break
        /// signal.
        /// </summary>
        private string Decode_Class2Cmd(string message) {
            string sOutputMessage = "";

            //strip off the echo of the outbound command 
            if (((ByteVal(message, 0) & 1) == 1) && NumBytes(message) >= 4)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 1)
                return "Message Too Short: " + SpacedBytes(message);
            // Unlisted commands, and status values with none of bits 4, 6 or 7 set, are shown as
            // spaced bytes.
            switch (ByteVal(message, 1)) {
                case 1: {
                        if (NumBytes(message) < 3)
                            return "Message Too Short: " + SpacedBytes(message);

                        // The status bits are tested in the same order as in Decode_Class2Msg: bit
                        // 6, then bit 4, then bit 7 with its two-bit kind.
                        if ((ByteVal(message, 2) & 0x40) == 0x40) {
                            sOutputMessage = "Receive RFIFO Overrun:";
                        }
                        else if ((ByteVal(message, 2) & 0x10) == 0x10) {
                            sOutputMessage = "Receive Tx Underrun:";
                        }
                        else if ((ByteVal(message, 2) & 0x80) == 0x80) {
                            switch (ByteVal(message, 2) & 3) {
                                case 0x00: sOutputMessage = "Report CRC Error:"; break;
                                case 0x01: sOutputMessage = "Report Incomplete Byte Error:"; break;
                                case 0x02: sOutputMessage = "Report Bit Timing Error:"; break;
                                case 0x03: sOutputMessage = "Report Class2 Break Signal:"; break;
                                default: return SpacedBytes(message);
                            }
                        }
                        else
                            return SpacedBytes(message);
                        break;
                    }
                // The speed commands and the break command need no further bytes.
                case 0x64: sOutputMessage = "Operate Bus at Normal Speed (10.4 KB/s)"; break;
                case 0x65: sOutputMessage = "Operate Bus at High Speed (41.6 KB/s)"; break;
                case 0x66: sOutputMessage = "Class2 Break Signal"; break;
                default: return SpacedBytes(message);
            }
            return sOutputMessage;
        }
        #endregion
		
		#region AOS
		/// <summary>
		/// Decodes occupant-sensing responses: the high digit of byte 1 gives the request family
		/// (2-5), and the bytes after it, less the last byte, form the response body.
		/// </summary>
		private string Decode_AOSMsg(string message) {
            string messagetype = "";
            string responseString = "";
            string tablestring = "";
            string hexvalue = "";
            string hexvaluestrip = "";
            string lowNibbles = "";
            string[] binvalue = new string[32];

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 3)
                return "Message Too Short: " + SpacedBytes(message);

            // hexvalue is everything after the ID byte, still including the final byte.
            hexvalue = message.Substring(2, message.Length - 2);
            tablestring = hexvalue.Substring(0, 2);
            // Only the first hex digit of byte 1 selects the case, so 0x21 and 0x2F are handled
            // alike.
            hexvaluestrip = hexvalue.Substring(0, 1);
            // The response body starts at byte 2, and the next line drops the last byte; a
            // three-byte frame leaves an empty body and shows "No Response".
            responseString = hexvalue.Substring(2, hexvalue.Length - 2);
            responseString = responseString.Substring(0, responseString.Length - 2);
            int i;
            string temp;

            // Families 2 and 4 expect a 124-byte body, and families 3 and 5 a 2-byte body; other
            // lengths are reported as invalid.
            switch (hexvaluestrip) {
                case "2":
                    messagetype += "2X";
                    // 248 hex digits make 124 bytes, but only the low digits of the first 62 bytes
                    // are used.
                    if (responseString.Length == 248) {

                        // Takes the second, low digit of each of the first 62 body bytes, at
                        // indexes 1, 3, ..., 123.
                        for (i = 2; i <= 124; i = i + 2) {
                            lowNibbles = lowNibbles + responseString.Substring(i - 1, 1);

                        }
                        // Joins neighbouring low digits in reverse order into one byte, so slot k
                        // is digit 2k-1 then digit 2k-2; low digits 1 and 4 give slot 1 = "41",
                        // the letter 'A'.
                        for (i = 2; i <= 62; i = i + 2) {
                            binvalue[(i / 2)] = lowNibbles.Substring(i - 1, 1) + lowNibbles.Substring(i - 2, 1);
                        }

                        // Slots 31 to 29 are shown as hex after "D:", slots 28 to 17 as hex after
                        // "V:", and slots 16 to 1 as characters after "T:", highest slot first.
                        messagetype = messagetype + "  D: " + binvalue[31] + binvalue[30] + ' ' + binvalue[29] + "  V: " + binvalue[28] + binvalue[27] + binvalue[26] + binvalue[25] + ' ' + binvalue[24] + binvalue[23] + binvalue[22] + binvalue[21] + ' ' + binvalue[20] + binvalue[19] + binvalue[18] + binvalue[17] + "  T: " + (char)ByteVal(binvalue[16], 0) + (char)ByteVal(binvalue[15], 0) + ' ' + (char)ByteVal(binvalue[14], 0) + (char)ByteVal(binvalue[13], 0) + (char)ByteVal(binvalue[12], 0) + (char)ByteVal(binvalue[11], 0) + ' ' + (char)ByteVal(binvalue[10], 0) + ' ' + (char)ByteVal(binvalue[9], 0) + ' ' + (char)ByteVal(binvalue[8], 0) + ' ' + (char)ByteVal(binvalue[7], 0) + (char)ByteVal(binvalue[6], 0) + ' ' + (char)ByteVal(binvalue[5], 0) + ' ' + (char)ByteVal(binvalue[4], 0) + (char)ByteVal(binvalue[3], 0) + (char)ByteVal(binvalue[2], 0) + (char)ByteVal(binvalue[1], 0);

                    }
                    else if (responseString.Length == 0) {
                        // An empty body means the module sent no reply bytes.
                        messagetype += "  No Response";
                    }
                    else {
                        messagetype = messagetype + "  Invalid Response Length LENGTH==" + responseString.Length;
                    }
                    break;

                case "3":
                    messagetype += "3X";

                    if (responseString.Length == 4) {

                        // The bits come from digits 1 and 2 of the body, the low nibble of its
                        // first byte and the high nibble of its second. Each digit gives 8
                        // characters, so digit 1's bits are at indexes 4-7 and digit 2's at 12-15.
                        binvalue[1] = HexToBinaryString((responseString.Substring(1, 1))) + HexToBinaryString((responseString.Substring(2, 1)));

                        // Characters 14-15 are the two low bits of the second digit. For a body
                        // "0B60", 'B' gives "00001011" and '6' gives "00000110", so the state is
                        // "10", a child-seat suppression.
                        temp = binvalue[1].Substring(14, 1) + binvalue[1].Substring(15, 1);
                        switch (temp) {
                            case "00":
                                messagetype += "  Suppress";
                                break;
                            case "01":
                                messagetype += "  Suppress for empty seat";
                                break;
                            case "10":
                                messagetype += "  Suppress for child seat";
                                break;
                            case "11":
                                messagetype += "  Enabled";
                                break;
                        }

                        // Character 13 is the second-lowest bit of the second digit and sets which
                        // way the indicator reads; in the "0B60" example it is 1.
                        temp = binvalue[1].Substring(13, 1);
                        switch (temp) {
                            case "0":
                                messagetype += ", Suppress \"ON\"/Enable \"OFF\"";
                                break;
                            case "1":
                                messagetype += ", Suppress \"OFF\"/Enable \"ON\"";
                                break;
                        }

                        // Fault status combines the lowest bit of the first digit with the top bit
                        // of the second; "0B60" gives "10", a lamp circuit malfunction.
                        temp = binvalue[1].Substring(7, 1) + binvalue[1].Substring(12, 1);
                        switch (temp) {
                            case "00":
                                messagetype += ", No Fault";
                                break;
                            case "01":
                                messagetype += ", Suppression System Bus Performance";
                                break;
                            case "10":
                                messagetype += ", Lamp circuit malfunction";
                                break;
                            case "11":
                                messagetype += ", Suppression System malfunction";
                                break;
                        }

                    }
                    else if (responseString.Length == 0) {
                        messagetype += "  No Response";
                    }
                    else {
                        messagetype += "  Invalid Response Length";

                    }
                    break;

                case "4":

                    messagetype += "4X";
                    // Family 4 uses the same 124-byte layout and slot packing as family 2.
                    if (responseString.Length == 248) {

                        for (i = 2; i <= 124; i = i + 2)
                            lowNibbles = lowNibbles + responseString.Substring(i - 1, 1);

                        for (i = 2; i <= 62; i = i + 2) {
                            binvalue[(i / 2)] = lowNibbles.Substring(i - 1, 1) + lowNibbles.Substring(i - 2, 1);
                        }
                        messagetype = messagetype + "  D: " + binvalue[31] + binvalue[30] + ' ' + binvalue[29] + "  V: " + binvalue[28] + binvalue[27] + binvalue[26] + binvalue[25] + ' ' + binvalue[24] + binvalue[23] + binvalue[22] + binvalue[21] + ' ' + binvalue[20] + binvalue[19] + binvalue[18] + binvalue[17] + "  T: " + (char)ByteVal(binvalue[16], 0) + (char)ByteVal(binvalue[15], 0) + ' ' + (char)ByteVal(binvalue[14], 0) + (char)ByteVal(binvalue[13], 0) + (char)ByteVal(binvalue[12], 0) + (char)ByteVal(binvalue[11], 0) + ' ' + (char)ByteVal(binvalue[10], 0) + ' ' + (char)ByteVal(binvalue[9], 0) + ' ' + (char)ByteVal(binvalue[8], 0) + ' ' + (char)ByteVal(binvalue[7], 0) + (char)ByteVal(binvalue[6], 0) + ' ' + (char)ByteVal(binvalue[5], 0) + ' ' + (char)ByteVal(binvalue[4], 0) + (char)ByteVal(binvalue[3], 0) + (char)ByteVal(binvalue[2], 0) + (char)ByteVal(binvalue[1], 0);
                    }
                    else if (responseString.Length == 0) {
                        messagetype += "  No Response";
                    }
                    else {
                        messagetype += "  Invalid Response Length";

                    }
                    break;

                case "5":
                    messagetype += "5X";
                    if (responseString.Length == 4) {
                        // Family 5 packs its fields into the first two digits of the body in the
                        // same way as family 3.
                        binvalue[1] = HexToBinaryString((responseString.Substring(1, 1))) + HexToBinaryString((responseString.Substring(2, 1)));
                        // Indexes 6-7 are the low bits of digit 1 and index 12 is the top bit of
                        // digit 2.
                        temp = binvalue[1].Substring(6, 1) + binvalue[1].Substring(7, 1) + binvalue[1].Substring(12, 1);

                        // For a first digit of '3' and a second of '8', characters 6, 7 and 12
                        // give "111", three quarters or more turns.
                        switch (temp) {
                            case "000":
                                messagetype += "  No Rollover";
                                break;
                            case "001":
                                messagetype += "  Rollover Event Enabled";
                                break;
                            case "010":
                                messagetype += "  Near Rollover";
                                break;
                            case "011":
                                messagetype += "  Not available for use";
                                break;
                            case "100":
                                messagetype += "  0 <= rolls <= 1/4 turn";
                                break;
                            case "101":
                                messagetype += "  1/4 turn < rolls <= 1/2 turn";
                                break;
                            case "110":
                                messagetype += "  1/2 turn < rolls <= 3/4 turn";
                                break;
                            case "111":
                                messagetype += "  3/4 or more turns";
                                break;
                        }

                        // Character 5 is the second-highest bit of the first digit; in the '3'
                        // example it is 0.
                        temp = binvalue[1].Substring(5, 1);
                        switch (temp) {
                            case "0":
                                messagetype += ", Rollover Safing Criteria Not met";
                                break;
                            case "1":
                                messagetype += ", Rollover Safing Criteria met";
                                break;
                        }

                        // Character 4 is the top bit of the first digit and flags a rollover
                        // system fault.
                        temp = binvalue[1].Substring(4, 1);
                        switch (temp) {
                            case "0":
                                messagetype += ", No Fault";
                                break;
                            case "1":
                                messagetype += ", Rollover System malfunction";
                                break;
                        }
                    }

                    else if (responseString.Length == 0) {
                        messagetype += "  No Response";
                    }
                    else {
                        messagetype += "  Invalid Response Length";
                    }
                    break;

                // A request digit other than 2-5 has no decoding.
                default:
                    messagetype += "Unrecognized Request Byte";
                    break;
            }
            return messagetype;
        }

        /// <summary>
        /// Shows an occupant-sensing command as spaced bytes once any echo is removed.
        /// </summary>
        private string Decode_AOSCmd(string message) {
            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            return SpacedBytes(message);
        }
		#endregion
		
		#region SPI
		/// <summary>
		/// Shows everything after the ID byte as SPI data, echo removed.
		/// </summary>
		private string Decode_SPIMsg(string message) {
            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            return ("Data: " + SpacedBytes(message.Substring(2)));
        }

        /// <summary>
        /// SPI commands are shown exactly like SPI messages.
        /// </summary>
        private string Decode_SPICmd(string message) {
            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            return ("Data: " + SpacedBytes(message.Substring(2)));
        }
		#endregion

        #region UART
        /// <summary>
        /// Turns every byte after the ID into one character, then removes the last two characters
        /// when bit 0 of the ID is set. The echo bytes are already characters by then, so two
        /// characters are cut rather than four hex digits.
        /// </summary>
        private string Decode_UARTMsg(string message) {
            string outputMessage = "";

            // The length test runs before any echo handling, so a frame of an ID plus an echo
            // decodes to an empty string.
            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            //start at 1 to skip the leading header byte
            for (int i = 1; i < NumBytes(message); i++) {
                // Bytes are cast directly to characters, so control bytes such as 0x0D appear
                // as-is in the output.
                outputMessage += (char)ByteVal(message, i);
            }

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                outputMessage = outputMessage.Substring(0, (outputMessage.Length - 2));

            return outputMessage;
        }

        /// <summary>
        /// Decodes UART interface commands for baud selection and end-of-message characters; this
        /// routine does not remove an echo.
        /// </summary>
        private string Decode_UARTCmd(string message) {
                string outputMessage = "";

                if (NumBytes(message) < 2)
                    return "Message Too Short: " + SpacedBytes(message);

                // Byte 1 selects the command and its argument starts at byte 2.
                switch (ByteVal(message, 1)) {
                    case 0x10:
                        if (NumBytes(message) < 3)
                            return SpacedBytes(message);
                        // Codes 0x10-0x16 map to fixed rates in order; other codes read "Unknown".
                        switch (ByteVal(message, 2)) {
                            case 0x10: outputMessage = "9600"; break;
                            case 0x11: outputMessage = "10400"; break;
                            case 0x12: outputMessage = "19200"; break;
                            case 0x13: outputMessage = "28800"; break;
                            case 0x14: outputMessage = "38400"; break;
                            case 0x15: outputMessage = "57600"; break;
                            case 0x16: outputMessage = "115200"; break;
                            default: outputMessage = "Unknown"; break;
                        }
                        outputMessage = "Set UART Baud - " + outputMessage;
                        break;
                    // The two end-of-message characters are shown as hex from bytes 2 and 3.
                    case 0x30:
                        if (NumBytes(message) < 4)
                            return SpacedBytes(message);
                        outputMessage = "Set End of Message Characters - " + ByteStr(message, 2) + " " + ByteStr(message, 3);
                        break;
                    // Unknown commands show every byte after the ID.
                    default:
                        outputMessage = "Unkown Command - " + SpacedBytes(message.Substring(2, (message.Length - 2)));
                        break;
                }

            return outputMessage;
        }
		#endregion

        #region J1850
        /// <summary>
        /// Decodes J1850 frames using J1850decode.csv: byte 1 selects a row, and column 0 of that
        /// row says whether byte 2 selects the label or the label is fixed.
        /// </summary>
        private string Decode_J1850Msg(string message) {
            string decodedString = "";
            byte messageStyle = 0x00;
            byte datatwo = 0x00;

            // The array is replaced before each load attempt, and a failed load is reported on
            // this frame and tried again on the next.
            if (!J1850TableBuilt) {
                J1850StrDecodeTable = new string[256][];
                try {
                    StreamReader sr = File.OpenText(pApp.ApplicationDirectory + CSV_J1850Decode);

                    // Reading stops at the end of the file, so a file with fewer than 256 lines
                    // loads, and the rows past its end stay null.
                    for (int i = 0; i < 256 && !sr.EndOfStream; i++) {
                        J1850StrDecodeTable[i] = new string[256];
                        string temp = sr.ReadLine().Trim();
                        // Each row holds up to 256 fields; a longer row makes CopyTo throw and is
                        // reported as a corrupt file.
                        temp.Split(',').CopyTo(J1850StrDecodeTable[i], 0);
                    }

                    sr.Close();
                }
                catch {
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\J1850decode.csv not found or corrupt.)";
                }
                // Set only when the loop and Close complete.
                J1850TableBuilt = true;
            }

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            // Five bytes are needed; the too-short text shows everything after the ID.
            if (NumBytes(message) < 5)
                return "Message Too Short: " + SpacedBytes(message.Substring(2));

            // The message style in byte 1 selects the decode row.
            messageStyle = ByteVal(message, 1);

            //make sure the decode table entry for this message type is valid
            byte validityOfResponse;
            // Column 0 must parse as a byte, so a blank or text value makes the whole row count as
            // invalid.
            if (byte.TryParse(J1850StrDecodeTable[messageStyle][0], out validityOfResponse))
            {

                // A positive value means byte 2 picks the label column and the data starts at byte
                // 3: for row 0x48, "88 48 6B 10 41 5A" shows column 0x6B's label followed by "10
                // 41".
                if (validityOfResponse > 0)
                {
                    datatwo = ByteVal(message, 2);
                    decodedString = J1850StrDecodeTable[messageStyle][datatwo] + ": " + SpacedBytes(message.Substring(6, (message.Length - 8)));
                }
                else {
                    // A zero value uses the fixed label in column 1, and the data starts at byte
                    // 2, again stopping before the last byte.
                    decodedString = J1850StrDecodeTable[messageStyle][1] + ": " + SpacedBytes(message.Substring(4, (message.Length - 6)));
                }
            }
            else {
                // The file name is repeated so the user knows which table needs correcting.
                decodedString = "Decode file " + pApp.ApplicationDirectory + "\\J1850decode.csv contains invalid values.";
            }

            return decodedString;
        }

        /// <summary>
        /// Decodes J1850 interface commands; unlisted commands or status values return an empty
        /// string.
        /// </summary>
        private string Decode_J1850Cmd(string message) {
            string decodedString = "";

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            // Byte 1 selects a status report, a bus speed or a break signal.
            switch (ByteVal(message, 1)) {

                case 0x01:
                    if (NumBytes(message) < 3)
                        return "Message Too Short: " + SpacedBytes(message);
                    // Bit 6 (overrun) takes precedence over bit 7, whose low two bits choose the
                    // error kind.
                    if ((ByteVal(message, 2) & 0x40) == 0x40)
                        decodedString = "Report Receive FIFO Overrun:";
                    else if ((ByteVal(message, 2) & 0x80) == 0x80) {
                        switch (ByteVal(message, 2) & 3) {
                            case 0x00: decodedString = "Report CRC Error:"; break;
                            case 0x01: decodedString = "Report Incomplete Byte Error:"; break;
                            case 0x02: decodedString = "Report Bit Timing Error:"; break;
                            case 0x03: decodedString = "Report J1850 Break Signals:"; break;
                            default: break;
                        }
                    }
                    break;

                case 0x64: decodedString = "Bus at Normal Speed"; break;// Set J1850 Module to 10.4kBd Mode
                case 0x65: decodedString = "Bus at High Speed"; break;// Set J1850 Module to 41.6kBd Mode
                case 0x66: decodedString = "J1850 Break Signal"; break;// Issue a J1850 Break Signal

                // Unknown command codes give an empty result rather than raw bytes.
                default: break;
            }

            return decodedString;
        }
        #endregion

        #region BEAN
        /// <summary>
        /// Decodes BEAN frames: byte 1 packs priority and length, bytes 2 and 3 are named from
        /// beandecode.csv, and the last byte is a status with several flag bits.
        /// </summary>
        private string Decode_BEANMsg(string message) {
            byte status = 0x00;
            byte priority = 0x00;
            byte mode = 0x00;
            byte dstID = 0x00;
            byte msgID = 0x00;
            string decodedString = "";

            // Only the first 256 lines of the file are read; fewer lines make Trim throw on a null
            // line, and the load is reported as failed.
            if (!BEANPrimaryIDTableBuilt) {
                BEANPrimaryIDTable = new string[256];
                try {
                    StreamReader sr = File.OpenText(pApp.ApplicationDirectory + CSV_beanDecode);
                    for (int i = 0; i < 256; i++) {
                        BEANPrimaryIDTable[i] = sr.ReadLine().Trim();
                    }
                    sr.Close();
                }
                catch {
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\beandecode.csv not found or corrupt.)";
                }
                BEANPrimaryIDTableBuilt = true;
            }

            // The secondary table is read from the same file in the same way, so destination and
            // message IDs share one list of names.
            if (!BEANSecondaryIDTableBuilt) {
                BEANSecondaryIDTable = new string[256];
                try {
                    StreamReader sr = File.OpenText(pApp.ApplicationDirectory + CSV_beanDecode);
                    for (int i = 0; i < 256; i++) {
                        BEANSecondaryIDTable[i] = sr.ReadLine().Trim();
                    }
                    sr.Close();
                }
                catch {
                    // This failure is also written to the trace output, as well as being returned
                    // in the line.
                    System.Diagnostics.Trace.WriteLine("(ERROR: " + pApp.ApplicationDirectory + "\\beandecode.csv not found or corrupt.)");
                    return SpacedBytes(message) + "  (ERROR: " + pApp.ApplicationDirectory + "\\beandecode.csv not found or corrupt.)";
                }
                BEANSecondaryIDTableBuilt = true;
            }

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            // Six bytes cover the ID, the priority and length byte, the destination, the message
            // ID, at least one data byte and the status.
            if (NumBytes(message) < 6)
                return "Message Too Short: " + SpacedBytes(message);

            // The high nibble is the priority and the low nibble the message length.
            priority = (byte)(ByteVal(message, 1) >> 4);
            // The low nibble is shown after "ML:"; byte 1 of 0x35 gives "P:03  ML:05".
            mode = (byte)(ByteVal(message, 1) & 15);
            // The destination and message IDs index the two 256-entry name tables.
            dstID = ByteVal(message, 2);
            msgID = ByteVal(message, 3);
            // The data runs from byte 4 up to, but not including, the status byte.
            decodedString = "P:" + priority.ToString("X2") + "  ML:" + mode.ToString("X2") + "  DST:" + BEANPrimaryIDTable[dstID] + "  MSG:" + BEANSecondaryIDTable[msgID] + "  Data:" + SpacedBytes(message.Substring(8, (message.Length - 10)));
            // The last byte after echo removal is the BEAN status.
            status = ByteVal(message, (NumBytes(message) - 1));

            // Bits 6-7 both clear mean no acknowledgement and both set mean acknowledged; a mixed
            // pair adds no tag.
            switch (status & 0xC0) {
                case 0x00: decodedString += "  [NO ACK]"; break;
                case 0xC0: decodedString += "  [ACK]"; break;
            }
            // Each of bits 0-4 adds its own tag, so several errors can appear on one line.
            if ((status & 0x01) == 0x01) decodedString += " [CRC Error]";
            if ((status & 0x02) == 0x02) decodedString += " [Length Error]";
            if ((status & 0x04) == 0x04) decodedString += " [Form Error]";
            if ((status & 0x08) == 0x08) decodedString += " [Stuff Error]";
            if ((status & 0x10) == 0x10) decodedString += " [Mark Error]";

            return decodedString;
        }

        /// <summary>
        /// Decodes BEAN interface commands: byte 1 selects timing setup or protocol option flags.
        /// </summary>
        private string Decode_BEANCmd(string message) {
            long bitTime = 0;
            long txDelay = 0;
            long sampTime = 0;
            string decodedString = "";

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);

            if (NumBytes(message) < 1)
                return "Message Too Short: " + SpacedBytes(message);

            switch (ByteVal(message, 1)) {
                case 0x01:
                    if (NumBytes(message) < 5)
                        return "Message Too Short: " + SpacedBytes(message);

                    // Each timing byte is scaled by 4.34 microseconds and rounded; 23 gives 99.82,
                    // shown as 100 uS.
                    bitTime = (long)Math.Round(ByteVal(message, 2) * 4.34);
                    txDelay = (long)Math.Round(ByteVal(message, 3) * 4.34);
                    sampTime = (long)Math.Round(ByteVal(message, 4) * 4.34);
                    decodedString = "Bit Time = " + bitTime + "uS, Transmit Delay = " + txDelay + "uS, Sample Time = " + sampTime + "uS";
                    break;
                case 0x02:
                    if (NumBytes(message) < 3)
                        return "Message Too Short: " + SpacedBytes(message);

                    // Bit 0 set disables stuffing, bit 1 set enables acknowledgement, and bit 2
                    // set disables arbitration.
                    if ((ByteVal(message, 2) & 1) == 0x01) decodedString += "Stuff Disabled, ";
                    else decodedString += "Stuff Enabled, ";

                    if ((ByteVal(message, 2) & 2) == 0x02) decodedString += "ACK Enabled, ";
                    else decodedString += "ACK Disabled, ";

                    if ((ByteVal(message, 2) & 4) == 0x04) decodedString += "Arbitration Disabled";
                    else decodedString += "Arbitration Enabled";
                    break;
                // Other commands are shown as spaced bytes.
                default:
                    decodedString = SpacedBytes(message); break;
            }

            return decodedString;
        }
        #endregion

        #region 50 baud UART
        /// <summary>
        /// Decodes 50-baud UART responses from occupant sensing: a nonzero last byte reports a
        /// framing error, and otherwise byte 2 is split into response fields.
        /// </summary>
        private string Decode_50UARTMsg(string message) {
            byte status = 0;
            byte[] bitValue = new byte[8];
            string airBagCtrl = "";
            string buckleState = "";
            string resMode = "";
            string seatbeltWarning = "";
            string messageType = "";

            //strip off the echo of the outbound command
            if ((ByteVal(message, 0) & 1) == 1) {
                message = message.Remove(message.Length - 4, 4);
            }

            if (NumBytes(message) < 2)
                return "Message Too Short: " + SpacedBytes(message);

            // The last byte is the status; bits 0 and 1 mark parity and stop-bit errors.
            status = ByteVal(message, NumBytes(message) - 1);

            // When both bits are set the stop-bit text overwrites the parity text, and a status
            // with only other bits set returns an empty string.
            if (status != 0) {
                if ((status & 0x01) != 0x00) {
                    messageType = "Error: Invalid Parity Bit";
                }
                // The stop-bit test runs after the parity test, so it decides the message when
                // both bits are set.
                if ((status & 0x02) != 0x00) {
                    messageType = "Error: Invalid Stop Bit";
                }
                return messageType;
            }

            //Retrieve Response mask data
            if ((ByteVal(message, 1) & 0x01) == 0x01) {

                // Bit 0 of byte 1 must be set for byte 2 to be read as the response mask.
                for (int i = 0; i < 8; i++) {
                    // Masking with 2 to the power i and dividing by the same value leaves 0 or 1
                    // for bit i of byte 2.
                    bitValue[i] = (byte)((ByteVal(message, 2) & (byte)(Math.Pow(2, i))) / (byte)(Math.Pow(2, i)));

                }

                // The mode is "1" followed by bits 7 and 6; byte 2 of 0x59 gives "101".
                resMode = "1" + bitValue[7] + bitValue[6];

                // Bits 5 and 4 give the buckle state; in 0x59 they are 0 and 1, so "BELTED".
                buckleState = bitValue[5] + "" + bitValue[4];
                switch (buckleState) {
                    case "00": buckleState = "UNDECIDED"; break;
                    case "01": buckleState = "BELTED"; break;
                    case "10": buckleState = "UNBELTED"; break;
                    case "11": buckleState = "FAILURE"; break;
                }

                // Bit 3 gives the occupancy warning; in 0x59 it is 1, so "SOMEBODY".
                seatbeltWarning = bitValue[3] + "";
                switch (seatbeltWarning) {
                    case "0": seatbeltWarning = "NOBODY"; break;
                    case "1": seatbeltWarning = "SOMEBODY"; break;
                }


                // Bits 2-0 give the airbag state; patterns 010 and 111 have no name and stay as
                // digits, while 0x59 gives 001, "NOBODY".
                airBagCtrl = bitValue[2] + "" + bitValue[1] + bitValue[0];
                switch (airBagCtrl) {
                    case "000": airBagCtrl = "UNDECIDED"; break;
                    case "001": airBagCtrl = "NOBODY"; break;
                    case "011": airBagCtrl = "CHILD"; break;
                    case "110": airBagCtrl = "AF05"; break;
                    case "101": airBagCtrl = "AM50"; break;
                    case "100": airBagCtrl = "FAILURE"; break;
                    
                }

                // The full line for 0x59 reads "Res: 101  Buckle State: BELTED  Seatbelt Warning:
                // SOMEBODY  Airbag Ctrl: NOBODY".
                messageType = "Res: " + resMode + "  Buckle State: " + buckleState + "  Seatbelt Warning: " + seatbeltWarning + "  Airbag Ctrl: " + airBagCtrl;
            }
            else {
                // Without bit 0 of byte 1 the bytes after the ID are shown raw.
                messageType = "Incorrect Message Format: " + SpacedBytes(message.Substring(2, (message.Length - 2)));
            }

            return messageType;
        }

        /// <summary>
        /// Decodes 50-baud UART commands; only command 1, setting up periodic messages, is named.
        /// </summary>
        private string Decode_50UARTCmd(string message) {
            string messageType = "";
            string data = "";
            string ptTime = "";

            //strip off the echo of the outbound command
            if ((ByteVal(message, 0) & 1) == 1) {
                message = message.Remove(message.Length - 4, 4);
            }


            if (NumBytes(message) < 1)
                return "Message Too Short: " + SpacedBytes(message);

            //determine command type
            byte commandType = ByteVal(message, 1);
            // Command 1 carries a two-byte period followed by the message data.
            if (commandType == 0x01) {

                // Bytes 2-3 are the period, shown as spaced hex rather than converted to a number.
                ptTime = SpacedBytes(message.Substring(4, 4));

                // Every byte from byte 4 on is the message to repeat.
                data = SpacedBytes(message.Substring(8, (message.Length - 8)));

                messageType = "Setup Periodic Messages - Time: " + ptTime + " Data: " + data;


            }
            else {
                //Unsupported Command
                messageType = SpacedBytes(message.Substring(2, (message.Length - 2)));

            }
            return messageType;
        }
        #endregion

        #region IE
        /// <summary>
        /// Decodes IE bus frames whose addresses are three hex digits packed into byte pairs;
        /// fields are read by fixed index from the unstripped copy.
        /// </summary>
        private string Decode_IEMsg(string message) {
            byte status = 0;
            string terminator = "";
            string source = "";
            string type = "";
            string destination = "";
            string length = "";
            string data = "";
            string returnString = "";
            // The copy made before echo removal is used for every field; positions 1-6 are the
            // same in both, and the data loop stops at the stripped length.
            string hexString = message;

            //strip off the echo of the outbound command
            if ((ByteVal(message, 0) & 1) == 1) {
                message = message.Remove(message.Length - 4, 4);

                // With an echo, six bytes must remain after removal; without one, seven are
                // needed.
                if (NumBytes(message) < 6)
                    return "Message Too Short: " + SpacedBytes(message.Substring(2, (message.Length - 2)));
            }
            else if (NumBytes(message) < 7)
                return "Message Too Short: " + SpacedBytes(message.Substring(2, (message.Length - 2)));

            // Byte 1 is shown as "B:", two hex digits.
            status = ByteVal(hexString, 1);
            // The three-digit value shown as "T:" is the first three digits of bytes 4-5; for
            // bytes 4-5 of "BC D5" it is "BCD".
            terminator = ByteStr(hexString, 4) + ByteStr(hexString, 5);
            terminator = terminator.Substring(0, 3);
            // The three-digit value shown as "S:" is the first three digits of bytes 2-3; "12 3A"
            // gives "123".
            destination = ByteStr(hexString, 2) + ByteStr(hexString, 3);
            destination = destination.Substring(0, 3);
            // The low digit of byte 5 is shown as "C:"; "D5" gives "5".
            type = ByteStr(hexString, 5);
            type = type.Substring(1, 1);
            // Byte 6 is shown as written, after "L:".
            length = ByteStr(hexString, 6);

            // Bytes 7 up to the stripped length are listed, so the echo is never shown as data.
            for (int i = 7; i < NumBytes(message); i++) {
                data = data + " " + ByteStr(hexString, i);
            }

            // The data text starts with its own space, so "Data:" is followed directly by " 01
            // 02".
            returnString = "B:" + status.ToString("X2") + "  T:" + terminator + "  S:" + destination + "  C:" + type + "  L:" + length + "  Data:" + data;

            return returnString;
        }

        /// <summary>
        /// Decodes IE interface commands: error reports and device address handling.
        /// </summary>
        private string Decode_IECmd(string message) {
            string returnString = "";
            string errorType = "";
            string hexString = "";
            byte status = 0;

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);
            // Byte 1 is read without a length check, so the frame must have at least two bytes
            // after any echo is removed.
            byte commandType = ByteVal(message, 1);
            switch (commandType) {
                case 0x01:
                    // Only the low nibble of byte 2 is the error status; unlisted values are shown
                    // in decimal.
                    status = (byte)(ByteVal(message, 2) & 15);
                    switch (status) {
                        case 0x00: errorType = "SOF Detected To Early"; break;
                        case 0x03: errorType = "Termination During Transmission"; break;
                        case 0x07: errorType = "Termination During Master Reception"; break;
                        case 0x0B: errorType = "Termination During Slave Reception"; break;
                        case 0x0F: errorType = "Termination During Broadcast Reception"; break;
                        default: errorType = "Unexpected Error - Status: " + status; break;
                    }
                    returnString = "IE Error: " + errorType;
                    break;

                case 0x02: //Sets the device address 
                    // As with message addresses, the three-digit device address is the first three
                    // digits of bytes 2-3.
                    hexString = ByteStr(message, 2) + ByteStr(message, 3);
                    returnString = "IE Set Device Address: " + hexString.Substring(0, 3);
                    break;

                case 0x03: //Requests the device address
                    returnString = "IE Request Device Address";
                    break;

                case 0x04: //Displays the device address
                    hexString = ByteStr(message, 2) + ByteStr(message, 3);
                    returnString = "IE Display Device Address: " + hexString.Substring(0, 3);
                    break;

                // Unknown command codes give a fixed text without any bytes.
                default:
                    returnString = "Undefinded IE Command";
                    break;
            }

            return returnString;
        }
		#endregion
		
		#region LIN
		/// <summary>
		/// Decodes LIN frames: the bytes between the ID and the status are data, and when more than
		/// three remain the last of them is shown as the checksum.
		/// </summary>
		private string Decode_LINMsg(string message) {
            byte status = 0;
            string decodedString = "";
            string checkSum = "";
            //strip off the echo of the outbound command
            if ((ByteVal(message, 0) & 1) == 1) {
                message = message.Remove(message.Length - 4, 4);
            }
            // The status byte is read before the frame is cut, while it is still the last byte.
            status = ByteVal(message, NumBytes(message) - 1);
            // Drops the ID byte and the status byte, keeping only the frame bytes.
            message = message.Substring(2, message.Length - 4);
            // For the inner bytes "C1 01 02 03 04" the checksum is "04" and the data is "C1 01 02
            // 03"; three or fewer inner bytes are all shown as data.
            if (NumBytes(message) > 3) {
                checkSum = message.Substring(message.Length - 2, 2);
                message = message.Substring(0, message.Length - 2);
            }
            decodedString = "Data: " + SpacedBytes(message);
            if (checkSum != "") {
                decodedString += "  CS: " + checkSum;
            }
            // The bits are tested from bit 0 upward, and only the first set bit adds a prefix.
            if (status != 0) {
                if ((status & 0x01) == 0x01)
                    decodedString = decodedString.Insert(0, "Slave Not Responding Timeout: ");
                else if ((status & 0x02) == 0x02)
                    decodedString = decodedString.Insert(0, "Tframe Error: ");
                else if ((status & 0x04) == 0x04)
                    decodedString = decodedString.Insert(0, "Checksum Error: ");
                else if ((status & 0x08) == 0x08)
                    decodedString = decodedString.Insert(0, "Parity Error: ");
                else if ((status & 0x10) == 0x10)
                    decodedString = decodedString.Insert(0, "Break/Sync Error: ");
                else if ((status & 0x20) == 0x20)
                    decodedString = decodedString.Insert(0, "LoopBack Error (AKA Data Error): ");
                else if ((status & 0x40) == 0x40)
                    decodedString = decodedString.Insert(0, "Receive Framing Error: ");
                else if ((status & 0x80) == 0x80)
                    decodedString = decodedString.Insert(0, "Receive Buffer Overflow Error: ");
            }

            return decodedString;
        }

        /// <summary>
        /// Decodes LIN interface commands by comparing hex text, so the digits must be upper case;
        /// "c1" falls to the unknown branches.
        /// </summary>
        private string Decode_LINCmd(string message) {
            string decodedString = "";

            //strip off the echo of the outbound command 
            if ((ByteVal(message, 0) & 1) == 1)
                message = message.Remove(message.Length - 4, 4);
            // After the ID is dropped, byte 0 is the command and byte 1 its argument.
            message = message.Substring(2);
            // The command is compared as two-character text rather than as a number.
            string msgType = ByteStr(message, 0);
            // Unknown command bytes give the fixed "Unknown LIN Command" text.
            switch (msgType) {
                case "01": //Set LIN Version Command
                    switch (ByteStr(message, 1)) {
                        case "20": //set LIN ver 2.0
                            decodedString = "set LIN ver 2.0";
                            break;
                        case "13": //set LIN ver 1.3
                            decodedString = "set LIN ver 1.3";
                            break;
                        case "80": //set J2602 ver 0.0
                            decodedString = "set SAE J2602 ver 0.0";
                            break;
                        case "92": //set J2602 ver 1.2
                            decodedString = "set SAE J2602 ver 1.2";
                            break;
                        default:
                            decodedString += "Unknown LIN Command";
                            break;
                    }
                    break;
                // Arguments other than 00 and 02 are reported as a request for the default rate.
                case "02": //Set LIN Baud Command
                    switch (ByteStr(message, 1)) {
                        case "02": //set baud to 20000
                            decodedString = "set baud to 20,000";
                            break;
                        case "00": //set baud to 1000
                            decodedString = "set baud to 1000";
                            break;
                        default:
                            decodedString = "set default baud rate";
                            break;
                    }
                    break;
                case "03": //Automatic Checksum Command
                    switch (ByteStr(message, 1)) {
                        case "00": //disable automatic checksum calculation
                            decodedString = "Disable Auto Checksum";
                            break;
                        case "01": //Enable automatic checksum calculation
                            decodedString = "Enable Auto Checksum";
                            break;
                        default:
                            decodedString += "Unknown LIN Command";
                            break;
                    }
                    break;
                // Only the record with identifier C1 is recognised for add or modify.
                case "10": //Add/Modify LIN Static Schedule Table Command
                    switch (ByteStr(message, 1)) {
                        case "C1": //PID = 0xC1
                            decodedString = "add/modify 'C1' PID Response";
                            break;
                        default:
                            decodedString = "Unknown LIN Command";
                            break;
                    }
                    break;
                case "11": //Remove LIN Static Schedule Table Record Command
                    switch (ByteStr(message, 1)) {
                        case "C1": //Remove Record w/ PID=C1 from SST
                            decodedString = "Delete record w/ PID=C1 (if found)";
                            break;
                        case "FF": //Remove all Records from SST
                            decodedString = "Delete ALL records in SST";
                            break;
                        default:
                            decodedString = "Unknown LIN Command";
                            break;
                    }
                    break;
                // With a third byte, 00 or 01 disables or enables record C1, and FF accepts only
                // 01 for enabling all; the two-byte form always means disable.
                case "12": //Enable/Disable LIN Static Schedule Table Record Command
                    // NumBytes counts from the first command byte here, because the ID was dropped
                    // above.
                    if (NumBytes(message) > 2) {
                        switch (ByteStr(message, 1)) {
                            case "C1": //Affects Record w/ PID = C1
                                switch (ByteStr(message, 2)) {
                                    case "00": //Disable the record w/ PID=C1
                                        decodedString = "Disable SST record w/ PID=C1";
                                        break;
                                    case "01": //Enable the record w/ PID=C1
                                        decodedString = "Enable SST record w/PID=C1";
                                        break;
                                    default:
                                        decodedString = "Unknown LIN Command";
                                        break;
                                }
                                break;
                            case "FF": //Affects all Records
                                switch (ByteStr(message, 2)) {
                                    case "01": //Enable all the records in the SST
                                        decodedString = "Enable all records in SST";
                                        break;
                                    default:
                                        decodedString = "Unknown LIN Command";
                                        break;
                                }
                                break;
                        }
                    }
                    else {
                        // The two-byte form has no flag byte, so it is read as a disable request.
                        switch (ByteStr(message, 1)) {
                            case "C1":
                                decodedString = "Disable SST record w/ PID=C1";
                                break;
                            case "FF":
                                decodedString = "Disable all records in SST";
                                break;
                            default:
                                decodedString = "Unknown LIN Command";
                                break;
                        }
                    }
                    break;
                // Only the exact two-byte form "13 FF" is named; any longer form is reported as
                // unknown.
                case "13":
                    if (NumBytes(message) > 2) {
                        decodedString += "Unknown LIN Command";
                    }
                    else {
                        switch (ByteStr(message, 1)) {
                            case "FF":
                                decodedString = "Request SST Config";
                                break;
                            default:
                                decodedString += "Unknown LIN Command";
                                break;
                        }
                    }
                    break;
                // The one-shot transmit command also recognises only record C1.
                case "14": //Perform One-Shot Transmit
                    switch (ByteStr(message, 1)) {
                        case "C1": //Affects Record w/ PID = C1
                            decodedString = "add/modify 'C1' PID One-shot Response";
                            break;
                        default:
                            decodedString = "Unknown LIN Command";
                            break;
                    }
                    break;
                default:
                    decodedString = "Unknown LIN Command";
                    break;
            }
            return decodedString;
        }
        #endregion

        #region Definitions and Dictionary Tables

        /// <summary>
        /// One byte pattern from a definition: type is the "base" attribute ("HEX" or "BIN") and
        /// val the pattern text compared with one message byte.
        /// </summary>
        private struct Val {
            public string type;
            public string val;
        }

        /// <summary>
        /// Output format of an item: zeroes is the number of '0' characters placed before the
        /// value, type is the format letter, and val is the table index used by type "S".
        /// </summary>
        private struct Width {
            public int zeroes;
            public string type;
            public int val;
        }

        /// <summary>
        /// Byte and bit positions of an item's value, counted in message bytes with the ID at 0;
        /// the bit fields are -1 when absent from the XML.
        /// </summary>
        private struct Arguments {
            public int bytea;
            public int bita;
            public int byteb;
            public int bitb;
        }

        /// <summary>
        /// One printed field: optional leading text, then a value taken from the message and
        /// formatted by its width.
        /// </summary>
        private struct Item {
            public Width width;
            public Arguments args;
            public string pretext;
        }

        /// <summary>
        /// An ordered list of Item values followed by fixed trailing text.
        /// </summary>
        private struct Form {
            public ArrayList items;
            public string posttext;
        }

        /// <summary>
        /// The byte patterns that must match, the forms printed on a match, and whether form2 is
        /// appended after form1.
        /// </summary>
        private struct Definition {
            public ArrayList vals;
            public Form form1;
            public Form form2;
            public bool multiform;
        }

        /// <summary>
        /// Named lookup table: index comes from the table's "iN" attribute, strings holds exact
        /// values, and wildStrings holds patterns containing X digits.
        /// </summary>
        private struct Table {
            public ArrayList strings;
            public ArrayList wildStrings;
            public int index;
        }

        /// <summary>
        /// Exact table entry mapping one numeric value to its text.
        /// </summary>
        private struct TableString {
            public int val;
            public string str;
            public TableString(int val, string str) {
                this.val = val;
                this.str = str;
            }
        }

        /// <summary>
        /// Wildcard table entry; the constructor takes the pattern first and the text second, the
        /// reverse of the field order.
        /// </summary>
        private struct WildString {
            public string str;
            public string val;
            public WildString(string val, string str) {
                this.val = val;
                this.str = str;
            }
        }

        /// <summary>
        /// The current message split into two-digit tokens; filled by DecodeFromDefinitions and
        /// read by Item2Text, so Item2Text is only meaningful during a DecodeFromDefinitions call.
        /// </summary>
        private ArrayList tokens;
        /// <summary>
        /// Definitions in file order; the first one that matches decides the output.
        /// </summary>
        private ArrayList Definitions;
        /// <summary>
        /// All tables loaded so far; LoadDefinitions adds to this list, and only ClearDefinitions
        /// empties it.
        /// </summary>
        private ArrayList Tables;
        /// <summary>
        /// Taken from the "devicename" element of the definitions file.
        /// </summary>
        private string DeviceName;
        
        /// <summary>
        /// Set only when LoadDefinitions reads the whole file; cleared by ClearDefinitions and by
        /// any load failure.
        /// </summary>
        private bool DefinitionsLoaded = false;

        /// <summary>
        /// Tries each loaded definition in order against the space-free message and returns the
        /// text of the first match, or the message itself when none matches.
        /// </summary>
        private string DecodeFromDefinitions(string message) {

            // Tokens from the previous message are cleared first, so the list holds only the
            // current message.
            tokens.Clear();

            if (!DefinitionsLoaded)
                return message;

            int i;
            // Splits the message into two-digit tokens with their case kept, and the ID byte
            // becomes token 0.
            for (i = 0; i < message.Length; i = i + 2)
                tokens.Add(message.Substring(i, 2));

            bool match = false;
            int numTokens = tokens.Count;
            // Patterns are compared from token 1, so the ID byte is never matched against a
            // pattern.
            int tokIndex = 1 /*starting offset at 1 for app Id*/;
            string form1String = "";
            string form2String = "";
            string itemString;

            // form1String and form2String are only added to when a definition matches, and the
            // loop then stops, so earlier failed definitions leave no text behind.
            for (i = 0; i < Definitions.Count; i++) {
                Definition cur_def = (Definition)Definitions[i];
                // Each definition starts its comparison again at token 1.
                tokIndex = 1 /*starting offset at 1 for app Id*/;

                // A quick check on the number of tokens; the index guard below catches the case
                // where patterns starting at token 1 run past the end.
                if (cur_def.vals.Count <= numTokens) {
                    match = true;

                    // A definition with no patterns matches every message.
                    for (int j = 0; j < cur_def.vals.Count; j++) {
                        // A message that ends before all patterns have been compared does not
                        // match.
                        if (tokIndex >= tokens.Count) {
                            match = false;
                            break;
                        }
                        string tok = (string)tokens[tokIndex];
                        Val val = (Val)cur_def.vals[j];

                        // "XX" matches any byte and other text must equal the token exactly, case
                        // included; the first mismatch ends this definition.
                        if (val.type == "HEX") {
                            if ((val.val == "XX") || (val.val == tok)) {
                                tokIndex++;
                                continue;
                            }
                            else if (val.val != tok)
                                match = false;
                            break;
                        }
                        else if (val.type == "BIN") {
                            // Each of the eight pattern characters is compared with the token's
                            // bit text, and 'x' matches either bit.
                            string binaryString = HexToBinaryString(tok);
                            // A mismatch clears the match but the remaining patterns are still
                            // compared; the result stays a non-match.
                            for (int k = 7; k >= 0; k--) {
                                if (val.val[k] != 'x' && binaryString[k] != val.val[k])
                                    match = false;
                            }
                        }
                        // Moves to the next token after each binary pattern.
                        tokIndex++;
                    }
                    // Each item of form1 is rendered in order against the shared tokens, then the
                    // trailing text is added.
                    if (match) {
                        for (int j = 0; j < cur_def.form1.items.Count; j++) {
                            itemString = Item2Text((Item)cur_def.form1.items[j]);
                            form1String += itemString;
                        }
                        form1String += cur_def.form1.posttext;

                        // Form2 is added only when the definition has multiform set to true.
                        if (cur_def.multiform) {
                            for (int j = 0; j < cur_def.form2.items.Count; j++) {
                                itemString = Item2Text((Item)cur_def.form2.items[j]);
                                form2String += itemString;
                            }
                            form2String += cur_def.form2.posttext;
                        }
                        else
                            form2String = "";

                        // The first matching definition wins, so the order of definitions in the
                        // file sets their priority.
                        break;
                    }
                }
            }

            // On a miss the input is returned as given, and Decode reads that as no match.
            return (match) ? (form1String + form2String) : message;
        }

        /// <summary>
        /// Renders one item: it reads a byte, a bit range or a multi-byte value from tokens
        /// according to its arguments, then formats it by the width type and prepends any pretext.
        /// </summary>
        private string Item2Text(Item item) {
            string itemString = "";
            string byteString = "";
            string errString = "";
            int itemValue = 0;
            int mask = 0;
            int digit = 0;
            int bit = 0;

            // The pretext is added even when an error text replaces the value.
            if (item.pretext != null) itemString += item.pretext;
            int extraZeroes;

            // A nonzero byteb selects a range form; since byteb 0 counts as absent, a range cannot
            // end at byte 0.
            if ((item.args.byteb != 0)) {
                // Tokens bytea through byteb are joined in message order, so bytea is the most
                // significant byte: bytes 12 and 34 give 0x1234.
                if (item.args.bytea < item.args.byteb) { //Little endian order (lowest byte first)
                    // The range is cut at the end of the message, so a short message yields a
                    // smaller value rather than an error.
                    for (int i = item.args.bytea; (i <= item.args.byteb && i < tokens.Count); i++)
                        byteString = byteString + tokens[i];

                    if (!string.IsNullOrEmpty(byteString)) {
                        try {
                            // Up to eight hex digits convert, with eight digits read as a signed
                            // value; more than four bytes overflow and show "Err-Integer
                            // Overflow".
                            itemValue = Convert.ToInt32(byteString, 16);
                        }
                        catch (System.OverflowException) {
                            errString = "Err-Integer Overflow";
                        }
                        // With bita given, bitb..bita is read as a bit range within the first byte
                        // of the range plus all the lower bytes.
                        if (item.args.bita != -1) {
                            bit = itemValue;
                            // Sets bits 0..bita, then each extra byte adds eight bits below. With
                            // bytes 0xAB 0xCD, bita 3 and bitb 4 the mask is 0x0FFF, the masked
                            // value is 0x0BCD, and shifting by 4 gives 0xBC.
                            for (int i = 0; i <= item.args.bita; i++)
                                mask += (1 << i);
                            for (int i = 0; i < (item.args.byteb - item.args.bytea); i++) {
                                mask <<= 8;
                                mask += 0xFF;
                            }
                            bit &= mask;
                            bit >>= item.args.bitb;
                            itemValue = bit;
                        }
                    }
                }
                else if (item.args.bytea > item.args.byteb) { //Big endian order (highest byte first)
                    // When bytea is larger the range is written backwards; tokens are still joined
                    // from the lower index up, and the roles of bita and bitb below are swapped.
                    for (int i = item.args.byteb; (i <= item.args.bytea && i < tokens.Count); i++)
                        byteString = byteString + tokens[i];

                    if (!string.IsNullOrEmpty(byteString)) {
                        try {
                            itemValue = Convert.ToInt32(byteString, 16);
                        }
                        catch (System.OverflowException) {
                            errString = "Err-Integer Overflow";
                        }
                        // Here bitb bounds the mask in the top byte and bita is the right shift.
                        if (item.args.bita != -1) {
                            bit = itemValue;
                            for (int i = 0; i <= item.args.bitb; i++)
                                mask += (1 << i);
                            for (int i = 0; i < (item.args.bytea - item.args.byteb); i++) {
                                mask <<= 8;
                                mask += 0xFF;
                            }
                            bit &= mask;
                            bit >>= item.args.bita;
                            itemValue = bit;
                        }
                    }
                }
                else {
                    // Equal byte fields select a single byte; a byte past the end becomes 0 and
                    // sets an error text.
                    if (item.args.bytea <= (tokens.Count - 1))
                        byteString += tokens[item.args.bytea];
                    else {
                        // The "0" lets the conversion below still run, while the error text is
                        // what gets printed.
                        byteString += "0";
                        errString = "Err-Byte Does Not Exist";
                    }
                    try {
                        itemValue = Convert.ToInt32(byteString, 16);
                    }
                    catch (System.OverflowException) {
                        errString = "Err-Integer Overflow";
                    }

                    bit = itemValue;
                    // Builds a mask from bitb to bita and shifts it down. Byte 0xB4 with bita 5
                    // and bitb 2 gives 0xB4 & 0x3C = 0x34, shifted to 13.
                    for (int i = item.args.bitb; i <= item.args.bita; i++)
                        mask += (1 << i);
                    bit &= mask;
                    bit >>= item.args.bitb;
                    itemValue = bit;
                }
            }
            else if ((item.args.bita != -1) && (item.args.bytea < tokens.Count)) {
                // With no range but a bit given, the result is the single bit bita of byte bytea,
                // 0 or 1.
                bit = Convert.ToInt32((string)tokens[item.args.bytea], 16);
                bit >>= item.args.bita;
                bit &= 1;
                itemValue = bit;
            }
            else if (tokens.Count > item.args.bytea) {
                // With neither a range nor a bit, the whole byte is the value.
                byteString = (string)tokens[item.args.bytea];
                itemValue = Convert.ToInt32(byteString, 16);
            }
            else {
                // The byte index lies past the end of the message, so only the error text is
                // printed.
                errString = "Err-Byte Does Not Exist";
            }

            // For type "S" the width value is a table index rather than a digit count.
            int numDigits = item.width.val;
            extraZeroes = item.width.zeroes;

            // Either error replaces the formatted value; the zero padding is not added.
            if ((errString != "Err-Integer Overflow") && (errString != "Err-Byte Does Not Exist")) {
                switch (item.width.type) {
                    // The zeroes count is added in front whatever the number's length: zeroes 2
                    // with value 7 gives "007".
                    case "u":
                        for (int i = 0; i < extraZeroes; i++) {
                            itemString += "0";
                        }
                        itemString += (uint)itemValue;
                        break;
                    // Binary text without leading zeros, with "0" for zero; 0x05 gives "101".
                    case "b":
                        String bString = HexToBinaryString(itemValue.ToString("X2"));
                        string trimmedB = bString.TrimStart(new char[] { '0' });
                        if (trimmedB.Length == 0)
                            trimmedB = "0";
                        itemString += trimmedB;
                        break;
                    // Decimal, keeping the sign, so a four-byte value with its top bit set prints
                    // as negative.
                    case "d":
                        for (int i = 0; i < extraZeroes; i++) {
                            itemString += "0";
                        }
                        itemString += itemValue;
                        break;
                    // The x and X types differ only in case, and both give at least two digits.
                    case "x":
                        for (int i = 0; i < extraZeroes; i++) {
                            itemString += "0";
                        }
                        itemString += itemValue.ToString("x2");
                        break;
                    case "X":
                        for (int i = 0; i < extraZeroes; i++) {
                            itemString += "0";
                        }
                        itemString += itemValue.ToString("X2");
                        break;
                    // Looks the value up in the table whose index equals the width value.
                    case "S":
                        itemString += TableLookUp(numDigits, itemValue);
                        break;
                    // Converts the low byte through ASCII, which maps values above 0x7F to '?',
                    // and prints '.' for codes below 30.
                    case "c":
                        Encoding enc = Encoding.ASCII;
                        char ch = enc.GetChars(new byte[] { (byte)itemValue })[0];
                        if ((ch > 29) && (ch < 0xFF))
                            itemString = itemString + ch;
                        else
                            itemString = itemString + '.';
                        break;
                    // A width type outside the listed letters is reported inline rather than
                    // thrown.
                    default:
                        itemString += "Err-Invalid item type";
                        break;
                }
            }
            else {
                itemString += errString;
            }

            return itemString;
        }

        /// <summary>
        /// Searches tables whose index matches, in load order: exact values first, then wildcard
        /// patterns against the value's upper-case hex, and "$$" when nothing matches.
        /// </summary>
        private string TableLookUp(int index, int val) {
            foreach (Table curTable in Tables) {
                if (curTable.index == index) {
                    // Within one table an exact entry is preferred over every wildcard entry.
                    foreach (TableString str in curTable.strings) {
                        if (str.val == val)
                            return (str.str);
                    }
                    // The wildcard entries are tried only after every exact entry in the table has
                    // missed.
                    foreach (WildString wildStr in curTable.wildStrings)
                    {
                        int anchor = 0;
                        // The value is given as at least two upper-case hex digits, matching the
                        // upper-case patterns stored by ReadTable.
                        if (pApp.FindMessageInstance.StringString(wildStr.val.ToCharArray(), val.ToString("X2").ToCharArray(), out anchor, 6))
                        {
                            return (wildStr.str);
                        }
                    }
                }
            }
            // "$$" marks an unmatched value in the output.
            return ("$$");
        }

        /// <summary>
        /// Disables definition decoding and empties both lists, so the next LoadDefinitions starts
        /// clean.
        /// </summary>
        public void ClearDefinitions() {
            DefinitionsLoaded = false;
            Definitions.Clear();
            Tables.Clear();
        }

        /// <summary>
        /// Reads a definitions XML file into Definitions and Tables; any failure clears everything
        /// and rethrows, and success sets DefinitionsLoaded.
        /// </summary>
        public void LoadDefinitions(string filename) {
            System.Xml.XmlReader reader = null;
            try {
                System.Xml.XmlTextReader textReader = new System.Xml.XmlTextReader(filename);
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched.
                textReader.XmlResolver = null;
                reader = textReader;
                
            }
            catch (Exception e) {
                throw e;
            }

            try {
                if (reader != null) {
                    // Definitions is replaced on every load, but Tables keeps earlier entries
                    // unless ClearDefinitions has been called.
                    Definitions = new ArrayList();
                    while (reader.Read()) {
                        // Every node is checked by name, and only the three known elements are
                        // acted on; everything else is skipped.
                        switch (reader.Name) {
                            case "devicename":
                                DeviceName = reader.ReadString();
                                break;
                            case "definition":
                                // Each definition is read from its own subtree, so its child reads
                                // cannot run past its end tag.
                                Definitions.Add(ReadDefinition(reader.ReadSubtree()));
                                break;
                            case "table":
                                // The table reader takes the main reader and reads up to the
                                // closing table tag, so its strings are not seen again by this
                                // loop.
                                Tables.Add(ReadTable(reader));
                                break;
                            default:
                                break;
                        }
                    }
                    reader.Close();
                }
            }
            catch (Exception e) {
                // A failed load clears both lists and the flag, so Decode falls back to the
                // built-in routines.
                ClearDefinitions();
                throw e;
            }
            // Reached only when reading finished without an exception.
            DefinitionsLoaded = true;
        }

        /// <summary>
        /// Collects the patterns, both forms and the multiform flag from one definition subtree.
        /// </summary>
        private Definition ReadDefinition(System.Xml.XmlReader reader) {
            Definition def = new Definition();
            def.multiform = false;
            def.vals = new ArrayList();

            // The do-while reads the current node before the first Read.
            do {
                switch (reader.Name) {
                    case "val": //of 0-7
                        Val v;
                        // The base attribute sets whether the pattern is compared as hex text or
                        // as bits.
                        v.type = reader.GetAttribute("base");
                        v.val = reader.ReadString();
                        def.vals.Add(v);
                        break;
                    case "form1":
                        def.form1 = ReadForm(reader.ReadSubtree());
                        break;
                    case "form2":
                        def.form2 = ReadForm(reader.ReadSubtree());
                        break;
                    case "multiform":
                        // Convert.ToBoolean accepts "true" or "false" in any case; any other text
                        // throws and fails the whole load.
                        def.multiform = Convert.ToBoolean(reader.ReadString());
                        break;
                    default:
                        break;
                }
            } while (reader.Read());
            return (def);
        }

        /// <summary>
        /// Collects the items in document order and the trailing text of one form.
        /// </summary>
        private Form ReadForm(System.Xml.XmlReader reader) {
            Form form = new Form();
            form.items = new ArrayList();

            do {
                switch (reader.Name) {
                    case "item":
                        form.items.Add(ReadItem(reader.ReadSubtree()));
                        break;
                    case "posttext":
                        form.posttext = reader.ReadString();
                        break;
                    default:
                        break;
                }
            } while (reader.Read());
            return (form);
        }

        /// <summary>
        /// Gathers the width, arguments and pretext of one item; elements it does not know are
        /// ignored.
        /// </summary>
        private Item ReadItem(System.Xml.XmlReader reader) {
            Item item = new Item();

            do {
                switch (reader.Name) {
                    case "width":
                        // The width is read from the item's own reader, so its attributes and text
                        // come from the current node.
                        item.width = ReadWidth(reader);
                        break;
                    case "arguments":
                        item.args = ReadArguments(reader.ReadSubtree());
                        break;
                    case "pretext":
                        item.pretext = reader.ReadString();
                        break;
                    default:
                        break;
                }
            } while (reader.Read());
            return (item);
        }

        /// <summary>
        /// Reads the format letter and leading-zero count from attributes and the number from the
        /// element text.
        /// </summary>
        private Width ReadWidth(System.Xml.XmlReader reader) {
            Width width;
            // A missing zeroes attribute gives 0, because Convert.ToInt32 of a null string returns
            // 0.
            width.zeroes = Convert.ToInt32(reader.GetAttribute("zeroes"));
            width.type = reader.GetAttribute("type");
            // The element text must be an integer, or the load fails.
            width.val = int.Parse(reader.ReadString());

            return width;
        }

        /// <summary>
        /// Reads the byte and bit positions from child elements, keeping the defaults for any that
        /// are absent.
        /// </summary>
        private Arguments ReadArguments(System.Xml.XmlReader reader) {
            Arguments args;
            args.bita = -1; //-1 if nothing found in XML file for bit and bit ranges
            args.bitb = -1;
            args.bytea = 0; //default is first applicable byte
            args.byteb = 0;

            // Each position element overrides one default; text that is not an integer fails the
            // load.
            do {
                switch (reader.Name) {
                    case "bita":
                        args.bita = int.Parse(reader.ReadString());
                        break;
                    case "bitb":
                        args.bitb = int.Parse(reader.ReadString());
                        break;
                    case "bytea":
                        args.bytea = int.Parse(reader.ReadString());
                        break;
                    case "byteb":
                        args.byteb = int.Parse(reader.ReadString());
                        break;
                    default:
                        break;
                }
            } while (reader.Read());


            return args;
        }

        /// <summary>
        /// Reads one table element using the shared reader, collecting exact and wildcard strings
        /// until its closing tag.
        /// </summary>
        private Table ReadTable(System.Xml.XmlReader reader) {
            Table table;
            table.strings = new ArrayList();
            table.wildStrings = new ArrayList();
            string att = reader.GetAttribute("index");
            att = att.Remove(0, 1); //index is in the form of i0, i1, i2,...

            // The index must be an integer after its first character is dropped, so "i3" gives 3.
            table.index = int.Parse(att);
            int result = 0;
            int flag = 0;
            string val;

            do {

                switch (reader.Name) {
                    case "string":
                        val = reader.GetAttribute("val");
                        // Values that parse as hex become exact entries; "1F" is stored as 31.
                        if (Int32.TryParse(val, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.CurrentInfo, out result)) {
                            table.strings.Add(new TableString(result, reader.ReadString()));
                        }
                        else if (!string.IsNullOrEmpty(val) && (val.Contains("X") || val.Contains("x"))) {
                            string sFormattedVal = string.Empty;
                            // Values that do not parse but contain X become wildcard entries in
                            // the upper-case form MainForm produces; values that MainForm cannot
                            // format are dropped.
                            if (MainForm.TryFormatHexString(val.ToUpper(), out sFormattedVal, true, false))
                            {
                                table.wildStrings.Add(new WildString(sFormattedVal, reader.ReadString()));
                            }
                        }
                        break;
                    // The first "table" node is this table's start tag; the next one, its closing
                    // tag, ends the read.
                    case "table":
                        if (flag != 0)
                            return (table);
                        flag++;
                        break;
                    default:
                        break;
                }
            } while (reader.Read());
            // Reached when the document ends before the closing tag.
            return (table);
        }

       #endregion
    }
}
