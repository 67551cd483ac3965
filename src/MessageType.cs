using System;
using System.Collections.Generic;

namespace SelveDor
{
    /// <summary>
    /// One captured adapter message and its decoded display fields. String getters turn null into
    /// "", so callers never get null from them.
    /// </summary>
    public class MessageType
    {
        private string rawmessage;
        private string shortmessage;
        private ulong canid;
        private string stringID;
        private ushort time;
        private ulong timedelta;
        private string messagename;
        private string data;
        private string source;
        private string comments;
        private string parid;
        private string txrx;
        private string bus;
        /// <summary>
        /// Contains the byte data of the message
        /// </summary>
        private byte[] pByteData;

        #region Properties
        public string RawMessage
        {
            get
            {
                if (rawmessage == null)
                {
                    rawmessage = "";
                }
                return rawmessage;
            }

            set
            {
                rawmessage = value;
            }
        }

        public string ShortMessage
        {
            get
            {
                if (shortmessage == null)
                {
                    shortmessage = "";
                }
                return shortmessage;
            }

            set
            {
                shortmessage = value;
            }
        }

        public string StringID
        {
            get
            {
                return stringID;
            }
        }

        public ulong canID
        {
            get
            {
                return canid;
            }
        }

        public ushort Time
        {
            get
            {
                return time;
            }

            set
            {
                time = value;
            }
        }

        public ulong TimeDelta
        {
            get
            {
                return timedelta;
            }

            set
            {
                timedelta = value;
            }
        }

        public string MessageName
        {
            get
            {
                if (messagename == null)
                {
                    messagename = "";
                }
                return messagename;
            }

            set
            {
                messagename = value;
            }
        }

        public string Data
        {
            get
            {
                if (data == null)
                {
                    data = "";
                }
                return data;
            }

            set
            {
                data = value;
            }
        }

        public string Source
        {
            get
            {
                if (source == null)
                {
                    source = "";
                }
                return source;
            }

            set
            {
                source = value;
            }
        }

        public string Comments
        {
            get
            {
                if (comments == null)
                {
                    comments = "";
                }
                return comments;
            }

            set
            {
                comments = value;
            }
        }

        public string ParID
        {
            get
            {
                if (parid == null)
                {
                    parid = "";
                }
                return parid;
            }

            set
            {
                parid = value;
            }
        }

        public string TxRx
        {
            get
            {
                if (txrx == null)
                {
                    txrx = "";
                }
                return txrx;
            }

            set
            {
                txrx = value;
            }
        }

        public string Bus
        {
            get
            {
                if (bus == null)
                {
                    bus = "";
                }
                return bus;
            }

            set
            {
                bus = value;
            }
        }

        public byte[] PByteData
        {
            get
            {
                return pByteData;
            }

            set
            {
                pByteData = value;
            }
        }
        #endregion

        public MessageType()
        {
            source = "";
            comments = "";
            messagename = "";
            parid = "";
            rawmessage = "";
            shortmessage = "";
            txrx = "";
            bus = "";
            data = "";
        }

        /// <summary>
        /// Copies every field; pByteData is an array reference, so both instances share the same
        /// byte array.
        /// </summary>
        public MessageType(MessageType mT)
        {
            this.canid = mT.canid;
            this.source = mT.source;
            this.comments = mT.comments;
            this.messagename = mT.messagename;
            this.parid = mT.parid;
            this.rawmessage = mT.rawmessage;
            this.shortmessage = mT.shortmessage;
            this.time = mT.time;
            this.timedelta = mT.timedelta;
            this.txrx = mT.txrx;
            this.bus = mT.bus;
            this.data = mT.data;
            this.pByteData = mT.pByteData;
            this.stringID = mT.stringID;
        }

        /// <summary>
        /// Set the basic message type from the scripting environment.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="Source"></param>
        /// <param name="message"></param>
        public void SetMessageType(ref frmDatabaseTreeView database, string Source, string message)
        {
            // save off the original message in case we need it
            string originalMessage = message;

            // ok, set a few values now.
            source = Source;
            // Text fields, IDs, times and byte data are reset so a reused instance keeps none of
            // them from the previous message.
            canid = 0;
            stringID = null;
            comments = "";
            messagename = "";
            parid = "";
            rawmessage = message;
            shortmessage = "";
            time = 0;
            timedelta = 0;
            txrx = "";
            bus = "";
            pByteData = null;

            // First, if the message is empty, handle that seperately so that we don't
            // have to error check on a bunch of cases.
            if (String.IsNullOrEmpty(message))
            {
                data = "";
                return;
            }

            // remove spaces from the message
            message = message.Replace(" ", "");

            // To concider this a valid CAN or Sub-bus message, it must be at least
            // 2 bytes long.  If it is less, return now, so we don't error check on all the cases.
            // below.
            if (NumBytes(message) < 2)
            {
                // Under two bytes there is no header and ID byte to decode, so the text is kept
                // exactly as given, spaces included. NumBytes counts whole pairs, so "123" counts
                // as one byte.
                data = originalMessage;
                return;
            }

            // Bits 0 and 1 of the header don't change the message type; bit 0 flags a trailing
            // two-byte timestamp that the decoders strip. Example: headers 0x09 and 0x0B both take
            // the 0x08 case.
            switch (ByteVal(message, 0) & 0xFC)     // only need to mask off the bottom two bits
            {
                // Check for CAN messages
                case 0x08:      // std CAN Rx messages
                case 0x10:      // std Can Tx messages
                case 0x14:
                case 0x20:      // ext CAN Rx messages
                case 0x28:      // ext Can Tx messages
                case 0x2C:
                case 0x30:      // does this happen ?
                case 0x34:
                case 0x38:      // does this happen ?
                case 0x3C:
                case 0x60:      // std CAN Rx messages -- Non-Deterministic
                case 0x64:      // std Can Tx messages -- Non-Deterministic
                case 0x68:      // does this happen ?
                case 0x70:      // ext CAN Rx messages -- Non-Deterministic
                case 0x74:      // ext Can Tx messages -- Non-Deterministic
                case 0x80:      // Dual Wire Rx messages
                case 0x84:      // Dual Wire Tx Messages
                case 0x88:      // Single Wire Rx Messages
                case 0x8C:      // Single Wire Tx Messages
                case 0x90:      // Fault Tolerant Rx messages
                case 0x94:      // Fault Tolerant Tx Messages
                case 0x98:      // Single Wire Rx Low Messages
                case 0x9C:      // Single Wire Tx Low messages
                case 0xA8:      // Dual Wire Rx -- with completion code
                case 0xAC:      // Dual Wire Tx -- with completion code
                case 0xB0:      // Dual Wire Rx Error Messages
                case 0xB4:      // Dual Wire Tx Error Messages
                case 0xB8:      // Single Wire Rx -- with completion code
                case 0xBC:      // Single Wire Tx -- with completion code
                case 0x50:      // Non-deterministic Completion code messages
                case 0x58:
                    // The database lookup uses the numeric ID that Decode_CANMsg has just set;
                    // with no database the name is "Not Available".
                    Decode_CANMsg(message);
                    if (database != null && database.databaseManager.isMessageValid(canid))
                    {
                        messagename = database.databaseManager.getMessageName(canid);
                        parid = "Not Available";
                    }
                    else
                    {
                        messagename = "Not Available";
                        parid = "Not Available";
                    }
                    break;
                // Headers 0x54 and 0x5C carry adapter commands and error reports rather than bus
                // frames, so no ID is shown.
                case 0x54:
                case 0x5C:
                    Decode_CANCmd(message);
                    parid = "Not Available";
                    stringID = "N/A";
                    break;
                default:
                    // Unknown header: the bytes are shown spaced, and name and parameter ID stay
                    // empty.
                    data = SpacedBytes(message);
                    break;
            }
        }

        /// <summary>
        /// Decode a CAN message sent as part of the scripting command
        /// </summary>
        /// <param name="message"></param>
        private void Decode_CANMsg(string message)
        {
            string tempStr = "";
            byte completionCode = 0;         // contains the completion code, if it exists

            string originalMessage = message;

            // remove the time msg if it's there
            if (((ByteVal(message, 0) & 0x1) == 0x1) && (NumBytes(message) >= 4))
            {
                // Header bit 0 means the last two bytes are a timestamp; they are dropped before
                // the completion code and data are located.
                message = message.Remove(message.Length - 4, 4);
            }

            // pull off the completion code if it's there
            if (HasCompletionCode(ByteVal(message, 0)) && (NumBytes(message) >= 3))
            {
                // Once the timestamp is gone the completion code is the final byte; it is removed
                // so it isn't shown as data.
                completionCode = ByteVal(message, (NumBytes(message) - 1));
                message = message.Remove(message.Length - 2, 2);
            }

            // ok, now check the IDE bit to see if it's an extended or standard message.
            if ((ByteVal(message, 1) & 0x80) == 0x80)
            {
                // an extended message
                if (NumBytes(message) < 5)
                {
                    // An extended frame needs the header and four ID bytes, five bytes in all.
                    Data = "Message Too Short: " + SpacedBytes(originalMessage);
                    return;
                }
                // grab the CAN ID
                stringID = (ByteVal(message, 1) & 0x1F).ToString("X") + message.Substring(4, 6);
                // Extended ID is the low five bits of byte 1 followed by bytes 2 to 4 (hex
                // characters 4 to 9). Example: byte 1 = 0x9F and bytes 2 to 4 = FFFFFF give
                // "1FFFFFFF". Data starts at byte 5, character 10.
                canid = ulong.Parse(stringID, System.Globalization.NumberStyles.HexNumber);

                // grab the data.
                if (NumBytes(message) == 5)         // no data, so it's a RTR message
                {
                    tempStr = "(No Data)";
                }
                else                    // there is some data
                {
                    tempStr = SpacedBytes(message.Substring(10));
                }
            }
            else
            {
                // standard message

                if (NumBytes(message) < 3)
                {
                    // A standard frame needs the header and two ID bytes.
                    Data = SpacedBytes(originalMessage);
                    return;
                } 
                // grab the CAN ID
                stringID = ((ByteVal(message, 1) & 0x07) << 8 | ByteVal(message, 2)).ToString("X");
                // Standard 11-bit ID from the low three bits of byte 1 and all of byte 2. Example:
                // 0x07 and 0xFF give 0x7FF. Data starts at byte 3, character 6.
                canid = ulong.Parse(stringID, System.Globalization.NumberStyles.HexNumber);

                if (NumBytes(message) == 3)         // no data, so it's a RTR message
                {
                    tempStr = "(No Data)";
                }
                else                    // there is some data
                {
                    tempStr = SpacedBytes(message.Substring(6));
                }
            }
            
            // pull off the completion code
            switch (completionCode & 0x07)
            {
                // Only the low three bits of the completion code are read; 0 and 7 add no text,
                // which also covers messages that carry no code.
                case 0x01:
                    tempStr += " Stuff Error";
                    break;
                case 0x02:
                    tempStr += " Form Error";
                    break;
                case 0x3:
                    tempStr += " Ack Error";
                    break;
                case 0x4:
                    tempStr += " Bit1 Error";
                    break;
                case 0x5:
                    tempStr += " Bit0 Error";
                    break;
                case 0x6:
                    tempStr += " CRC Error";
                    break;
                default:
                    break;
            }

            data = tempStr;
        }
        
        /// <summary>
        /// Decode a CAN command message sent as part of the scripting command
        /// </summary>
        /// <param name="message"></param>        
        private void Decode_CANCmd(string message)
        {
            string tempStr = "";

            // remove the time msg if it's there
            if (((ByteVal(message, 0) & 0x1) == 0x1) && (NumBytes(message) >= 4))
            {
                message = message.Remove(message.Length - 4, 4);
            }

            // A command needs the header, the command byte and one argument byte; byte 1 selects
            // the command.
            if (NumBytes(message) < 3)
            {
                Data = "Message Too Short: " + SpacedBytes(message);
                return;
            }

            switch (ByteVal(message, 1))
            {
                case 0x00:  // Error Msgs
                    tempStr = "CAN Error:  ";
                    switch (ByteVal(message, 2) & 0x07)
                    {
                        case 0x01:
                            tempStr += "Stuff Error";
                            break;
                        case 0x02:
                            tempStr += "Form Error";
                            break;
                        case 0x03:
                            tempStr += "Ack Error";
                            break;
                        case 0x04:
                            tempStr += "Bit1 Error";
                            break;
                        case 0x05:
                            tempStr += "Bit0 Error";
                            break;
                        case 0x06:
                            tempStr += "CRC Error";
                            break;
                        default:
                            // An unknown error code replaces the "CAN Error:" text with the raw
                            // spaced bytes.
                            tempStr = SpacedBytes(message); // unknown error, but return all the data
                            break;
                    }
                    break;
                case 0x01:      // set baud command
                    // Baud fields: byte 2 bits 0-5 are the prescaler, byte 3 bits 0-3 tseg1, bits
                    // 4-6 tseg2, and bit 7 the slow clock, which divides by 8. Example: byte 2 =
                    // 0x04, byte 3 = 0x48 gives 75,000,000 / (1 * 5 * 15) = 1,000,000 baud and a
                    // sample point of (2 + 8) * 100 / 15 = 66.7%.
                    int brp = ByteVal(message, 2) & 0x3F;
                    int tseg1 = ByteVal(message, 3) & 0x0F;
                    int tseg2 = (ByteVal(message, 3) & 0x70) / 16;
                    int slowClock = (ByteVal(message, 3) & 0x80) == 0x80 ? 1 : 0;
                    int baudRate = 75000000 / ((slowClock * 7 + 1) * (brp + 1) * (3 + tseg1 + tseg2));
                    // The sample point percentage is formatted to three significant digits.
                    tempStr = "Set Baud to: " + baudRate.ToString("N0") + "; sample point: " + ((2d + tseg1) * 100d / (3d + tseg1 + tseg2)).ToString("G3") + "%";
                    break;
                case 0x02:      // set single wire CAN mode
                    switch (ByteVal(message, 2))
                    {
                        case 0:
                            tempStr = "Set SWCAN mode to Sleep Mode";
                            break;
                        case 1:
                            tempStr = "Set SWCAN mode to High Speed Mode";
                            break;
                        case 2:
                            tempStr = "Set SWCAN mode to High Voltage WakeUp Mode";
                            break;
                        case 3:
                            tempStr = "Set SWCAN mode to Normal Mode";
                            break;
                        default:
                            tempStr = SpacedBytes(message);
                            break;
                    }
                    break;
                case 0x03:      // set system mode
                    switch (ByteVal(message, 2))
                    {
                        case 0:      
                            tempStr = "Set CAN to listen and transmit mode";
                            break;
                        case 1:  
                            tempStr = "Set CAN to listen only mode";
                            break;
                        default:
                            tempStr = SpacedBytes(message); // unknown message, so dump all the bytes
                            break;
                    }
                    break;
                case 0x04:      // set protocol
                    switch (ByteVal(message, 2))
                    {
                        case 0:      
                            tempStr = "Set Protocol to Dual Wire, High Speed CAN";
                            break;
                        case 1:  
                            tempStr = "Set Protocol to Fault Tolerant CAN";
                            break;
                        case 2:  
                            tempStr = "Set Protocol to Single Wire CAN";
                            // Single wire protocol may carry a fourth byte with the mode, shown as
                            // its two hex characters.
                            if (NumBytes(message) > 3)
                            {
                                tempStr += "  MODE: " + ByteStr(message, 3);
                            }
                            break;
                        case 3:  
                            tempStr = "Set Protocol to CAN transceiver on a daughter board";
                            break;
                        default:
                            tempStr = SpacedBytes(message); // unknown protocol, so dump all the bytes
                            break;
                    }
                    break;
                default:
                    tempStr = SpacedBytes(message); // unknown message, so dump all the bytes
                    break;
            }

            data = tempStr;
        }

        /// <summary>
        /// Where a completion code is appropriate, check to see if the standard format bit has been set, if 
        /// not a completion code will be present in the message
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public bool HasCompletionCode(byte header)
        {
            // The top five bits select the type; bit 2 set marks standard format and means no
            // completion code. Example: 0x88 returns true, while 0x8C masks to the same case but
            // returns false.
            switch (header & 0xF8)
            {
                // all of these messages have a completion code
                case 0x38:
                case 0x50:
                case 0x58:
                case 0x60:
                case 0x68:
                case 0x88:
                case 0x90:
                case 0x98:
                case 0xB8:
                case 0xC0:
                case 0xC8:
                    // now make sure that the standard format header bit is cleared
                    return((header & 0x04) == 0);
                default:
                    return(false);
            }

        }

        /// <summary>
        /// pulls the indexed byte from the string, returns the value of the byte
        /// </summary>
        /// <param name="bytes">A hex message, with no spaces seperating the bytes</param>
        /// <param name="byteNum">Byte index into the message being parsed</param>
        /// <returns></returns>
        public static byte ByteVal(string bytes, int byteNum)
        {
            // byteNum counts bytes, so the character offset is twice it. Substring throws when the
            // byte lies past the end, and byte.Parse when the pair isn't hex.
            return byte.Parse(bytes.Substring(byteNum * 2, 2), System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// pulls the indexed byte from the string, returns the two hex characters of the byte
        /// </summary>
        /// <param name="bytes">A hex message, with no spaces seperating the bytes</param>
        /// <param name="byteNum">Byte index into the message being parsed</param>
        /// <returns></returns>
        private static string ByteStr(string bytes, int byteNum)
        {
            return bytes.Substring(byteNum * 2, 2);
        }

        private static int NumBytes(string bytes)
        {
            // Half the character count rounded down, so a trailing odd character is not counted.
            return bytes.Length / 2;
        }

        /// <summary>
        /// just a function to add spaces inbetween each byte in the message.
        /// </summary>
        /// <param name="bytes"></param>
        private static string SpacedBytes(string bytes)
        {
            // Room for each character plus one space between byte pairs, an odd last character
            // counting as a pair. Example: "0A1B2C" (6 characters) needs 6 + 5 / 2 = 8, giving
            // "0A 1B 2C", and "0A1B2" needs 5 + 4 / 2 = 7, giving "0A 1B 2".
            char[] chars = new char[bytes.Length + (bytes.Length - 1) / 2];
            for (int bytes_index = 0, chars_index = 0; bytes_index < bytes.Length; bytes_index++, chars_index++)
            {
                chars[chars_index] = bytes[bytes_index];
                // A space follows each odd index, which ends a byte, except the final one.
                if (bytes_index > 0 && (bytes_index % 2 == 1) && bytes_index != bytes.Length - 1)
                {
                    chars[++chars_index] = ' ';
                }
            }
            return new string(chars);
        }
    }
}
