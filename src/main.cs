using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor {
    public class DBCSignal {
        public DatabaseSignalType type = DatabaseSignalType.UNM;
        public int start; // start index in data field
        public int stop; // end (inclusive) index in data field
        public double resolution;
        public double offset;
        public string signalName;
        public DatabaseByteOrder byte_order;
        public string unit;
        public string comment;
        public int signal_size;
        public string value_type;
        public char multiplexer_indicator;
        public string multiplexer;
        public double factor;
        public double minimum;
        public double maximum;
        public string[] receivers;
        public string sender;
        public Dictionary<string, string> values; // value map
        public double initial_value; // default value
        private DataGridViewRow dataGridViewRow = new DataGridViewRow();

        public string longname;

        public DBCSignal(string name, char multiplexer_indicator, string multiplexer,
                  string start_bit, string signal_size, string _byte_order, string value_type,
                  string factor, string offset, string minimum, string maximum, string unit, string[] receivers, String sender) {
            this.signalName = name;
            this.multiplexer_indicator = multiplexer_indicator;
            this.unit = unit;
            this.receivers = receivers;
            this.sender = sender;

            if (value_type.Equals("+")) {
                this.value_type = "Unsigned";
            }
            else if (value_type.Equals("-")) {
                this.value_type = "Signed";
                type = DatabaseSignalType.SNM;
            }

            try {
                if (multiplexer_indicator == 'm') {
                    // For a multiplexed signal ('m') the decimal multiplexer value is stored as
                    // two uppercase hex digits, so 10 becomes "0A".
                    this.multiplexer = int.Parse(multiplexer).ToString("X2");
                } else {
                    this.multiplexer = multiplexer;
                }
                this.signal_size = int.Parse(signal_size);
                this.factor = double.Parse(factor);
                this.offset = double.Parse(offset);
                this.minimum = double.Parse(minimum);
                this.values = null;
                // The initial value is the offset, which is what a raw value of zero scales to.
                this.initial_value = double.Parse(offset);

            //.dbc maximum fields are sometimes in the form " 1E13"; the exponent is read with the mantissa
                if (maximum.Contains("E"))
                {
                    this.maximum = double.Parse(maximum, System.Globalization.NumberStyles.Float);
                } else
                {
                    this.maximum = double.Parse(maximum);
                }

                if (_byte_order.Equals("0")) {
                    this.byte_order = DatabaseByteOrder.Motorola;
                }
                else if (_byte_order.Equals("1")) {
                    this.byte_order = DatabaseByteOrder.Intel;
                }

                if (this.byte_order == DatabaseByteOrder.Intel) {
                    this.start = int.Parse(start_bit);
                }
                else { //Motorola
                    int signal_start = int.Parse(start_bit);
                    int signal_length = int.Parse(signal_size);
                    if (signal_start % 8 == 7 && signal_length % 8 == 0) {
                        // Motorola start bits are given as the most significant bit; the stored
                        // start is the least significant bit's index in this code's bit numbering.
                        // A whole-byte signal starting at bit 7 ends in its last byte: start 7,
                        // size 16 gives 7 - 7 + 8 = 8.
                        start = signal_start - 7 + (signal_length / 8 - 1) * 8;
                    }
                    else if (signal_length == 1) { // single bit signal
                        start = signal_start;
                    }
                    else if (signal_length <= signal_start%8 + 1) {
                        start = signal_start - signal_length + 1  ;
                    } else {
                        // The signal crosses byte boundaries. num1 counts the bits left after the
                        // first byte, num2 walks forward to the byte holding the last full byte's
                        // bits, and the leftover num1 bits set the offset into the following byte.
                        int num1, num2, num3, num4;
                        num1 = signal_length - (signal_start % 8 + 1);
                        num2 = signal_start - (signal_start % 8);
                        num2 += (num1 / 8) * 8;
                        num1 -= (num1 / 8) * 8;
                        // This tests the same remainder that num1 now holds; when the leftover
                        // bits are not a whole byte, the end sits in the next byte. Start 3, size
                        // 6: num1 = 2, num2 = 0, so num4 = 16 and start = 14.
                        if (((signal_length - signal_start % 8 - 1) % 8) != 0)
                        {
                            num4 = num2 + 16;
                            num3 = num4 - num1;
                            start = num3;
                        }
                        else {
                            start = num2;
                        }

                    }
                }
            }
            catch (FormatException) {
                Console.Write("Error: Cannot parse string value into int value.");
            }
        }
        /// <summary>
        /// Keeps value_type in step with the type; any type without its own case reads as
        /// "Unsigned".
        /// </summary>
        public void setType(DatabaseSignalType signal_type)
        {
            this.type = signal_type;
            switch (this.type)
            {
                case DatabaseSignalType.DFP:
                    this.value_type = "IEEE Double";
                    break;
                case DatabaseSignalType.SFP:
                    this.value_type = "IEEE Float";
                    break;
                case DatabaseSignalType.SNM:
                    this.value_type = "Signed";
                    break;
                default:
                    this.value_type = "Unsigned";
                    break;
            }
        }
    }

    // Buffers messages into enumerable string[]
    public abstract class MessageList {
        public enum MessageListType {
            MsgBuffer,
            LineBuffer,
            BytePtr
        }

        /// <summary>
        /// Returns null for a type value outside the enum.
        /// </summary>
        public static MessageList GetInstance(int bufferSize, int bytesPerLine, MessageListType type) {
            switch (type) {
                case MessageListType.MsgBuffer:
                    return new MessageBufferList(bufferSize, bytesPerLine);
                case MessageListType.LineBuffer:
                    return new LineBufferList(bufferSize, bytesPerLine);
                case MessageListType.BytePtr:
                    return new BytePtrList(bufferSize, bytesPerLine);
                default:
                    return null;
            }
        }

        public abstract void Add(string msgNumber, string port, string txRx, string busType, string relTS, string absTS, string rawMsg, string decodeMsg, string shortMsg, string asciiMsg);
        public abstract void Add(string msgNumber, string port, string relTS, string busType, string txRx, string msg);
        public abstract bool Paused { get; set; }
        public abstract void Clear();
        public abstract int Size { get; }
        public abstract int Count { get; }
        public abstract string[] this[int index] { get; }
    }

    // Buffers messages into a FIFO queue using Lists
    // Fasted when indexing, but the maximum size must be known beforehand
    public class LineBufferList : MessageList, IEnumerable<string[]>{
        /// <summary>
        /// Holds at most bufferSize display lines. Once full it is a ring: indexOffset points at
        /// the oldest line, which the next write overwrites.
        /// </summary>
        private List<string[]> messages;
        /// <summary>
        /// Lines received while paused collect here under the same ring rule, so they do not
        /// disturb what the paused view shows.
        /// </summary>
        private List<string[]> pausedMessages;
        private List<string[]> temp;
        private int bufferSize;
        private int bytesPerLine;
        int indexOffset;
        int pausedIndexOffset;
        bool paused;

        public LineBufferList(int bufferSize, int bytesPerLine) {
            messages = new List<string[]>();
            pausedMessages = new List<string[]>();
            this.bufferSize = bufferSize;
            this.bytesPerLine = bytesPerLine;
            indexOffset = 0;
            pausedIndexOffset = 0;
        }

        /// <summary>
        /// One message may become several display lines; each line takes its own buffer slot, so a
        /// long message can push out several old lines at once.
        /// </summary>
        public override void Add(string msgNumber, string port, string txRx, string busType, string relTS, string absTS, string rawMsg, string decodeMsg, string shortMsg, string asciiMsg) {
            string[][] _messages;
            lock(this) {
                _messages = ConvertToArrays(msgNumber, port, txRx, busType, relTS, absTS, rawMsg, decodeMsg, shortMsg, asciiMsg, bytesPerLine);
                foreach(string[] message in _messages) {
                    if(!paused) {
                        if(messages.Count < bufferSize) {
                            messages.Add(message);
                        } else {
                            // messages.Count equals bufferSize here, so the wrap check keeps
                            // indexOffset inside 0..bufferSize-1.
                            messages[indexOffset++] = message;
                            if(indexOffset >= messages.Count) {
                                indexOffset = 0;
                            }
                        }
                    } else {
                        if(pausedMessages.Count < bufferSize) {
                            pausedMessages.Add(message);
                        } else {
                            pausedMessages[pausedIndexOffset++] = message;
                            if(pausedIndexOffset >= pausedMessages.Count) {
                                pausedIndexOffset = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This overload stores nothing.
        /// </summary>
        public override void Add(string msgNumber, string port, string relTS, string busType, string txRx, string msg) {
        }

        public override bool Paused {
            get {
                return paused;
            }
            set {
                if(!value) { // unpausing
                    lock(this) {
                        if(pausedMessages.Count != 0) {
                            // If the paused ring is full it holds the newest bufferSize lines, and
                            // if the live list is empty nothing is lost either way, so the two
                            // lists are swapped instead of copied. The old live list is then
                            // cleared for reuse as the paused buffer.
                            if(pausedMessages.Count == bufferSize || messages.Count == 0) {
                                temp = messages;
                                messages = pausedMessages;
                                pausedMessages = temp;
                                temp = null;
                                indexOffset = pausedIndexOffset;
                                pausedMessages.Clear();
                                pausedIndexOffset = 0;
                            } else if(bufferSize - messages.Count >= pausedMessages.Count) {
                                messages.AddRange(pausedMessages);
                                pausedMessages.Clear();
                            } else {
                                // Only part fits: lines are fed in as if newly added, which
                                // overwrites the oldest. This keeps paused lines in list order, so
                                // if the paused ring had wrapped, its own oldest-first order is
                                // not kept.
                                foreach(string[] message in pausedMessages) {
                                    if(messages.Count < bufferSize) {
                                        messages.Add(message);
                                    } else {
                                        messages[indexOffset++] = message;
                                        if(indexOffset >= messages.Count) {
                                            indexOffset = 0;
                                        }
                                    }
                                }
                                pausedMessages.Clear();
                            }
                        }
                        // Cleared after merging but before the lock is let go, so lines added
                        // during the merge wait on the lock and then go to the live buffer.
                        paused = false;
                    }
                }
                paused = value;
            }
        }

        public override void Clear() {
            lock(this) {
                indexOffset = 0;
                messages.Clear();
                pausedIndexOffset = 0;
                pausedMessages.Clear();
            }
        }

        public override int Size {
            get {
                return bufferSize;
            }
        }

        public override int Count {
            get {
                int ret;
                lock(this) {
                    ret = messages.Count;
                }
                return ret;
            }
        }

        public override string[] this[int index] {
            get {
                string[] ret;
                lock(this) {
                    if(index < 0 || index >= messages.Count) {
                        throw new ArgumentOutOfRangeException("index", index, "index is out of bounds");
                    }
                    // Index 0 is the oldest line. With 5 lines and indexOffset 3, index 0 reads
                    // slot 3 and index 4 reads slot 2.
                    ret = messages[(index + indexOffset) % messages.Count];
                }
                return ret;
            }
        }

        /// <summary>
        /// Splits the four text columns into lines of 3 * bytesPerLine characters, which is
        /// bytesPerLine bytes at three characters ("XX ") each. The line count follows the longest
        /// column; shorter columns give empty strings on the later lines.
        /// </summary>
        private static string[][] ConvertToArrays(string msgNumber, string port, string txRx, string busType, string relTS, string absTS, string rawMsg, string decodeMsg, string shortMsg, string asciiMsg, int bytesPerLine) {
            rawMsg = rawMsg.Trim();
            decodeMsg = decodeMsg.Trim();
            shortMsg = shortMsg.Trim();
            asciiMsg = asciiMsg.Trim();
            int length = Math.Max(rawMsg.Length, Math.Max(decodeMsg.Length, Math.Max(shortMsg.Length, asciiMsg.Length)));
            // With bytesPerLine 8, a 50-character column gives ceil(50 / 24) = 3 lines. If every
            // column is empty after trimming, this gives zero lines and nothing is added.
            int numLines = (int)Math.Ceiling((double)length / (3 * bytesPerLine));
            string[][] ret = new string[numLines][];
            string _rawMsg, _decodeMsg, _shortMsg, _asciiMsg;
            string hexInfo = String.Empty;
            for(int i = 0; i < numLines; i++) {
                _rawMsg = rawMsg.Substring(0, rawMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : rawMsg.Length);
                _decodeMsg = decodeMsg.Substring(0, decodeMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : decodeMsg.Length);
                _shortMsg = shortMsg.Substring(0, shortMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : shortMsg.Length);
                _asciiMsg = asciiMsg.Substring(0, asciiMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : asciiMsg.Length);
                if(i == 0) {
                    // i == 0, add additional data
                    int remD = rawMsg.Length - _rawMsg.Length;
                    int type;
                    if(remD == 0) {
                        type = 2;
                    } else if(remD == 2) {
                        type = 1;
                    } else {
                        type = 0;
                    }
                    hexInfo = _rawMsg + "," + type;
                    ret[i] = new string[]{msgNumber, port, txRx, busType, relTS, absTS, _rawMsg, _decodeMsg, _shortMsg, _asciiMsg, hexInfo};
                } else {
                    // Continuation lines leave the header columns blank and repeat the first
                    // line's hexInfo.
                    ret[i] = new string[]{"", "", "", "", "", "", _rawMsg, _decodeMsg, _shortMsg, _asciiMsg, hexInfo};
                }
                rawMsg = rawMsg.Remove(0, rawMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : rawMsg.Length);
                decodeMsg = decodeMsg.Remove(0, decodeMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : decodeMsg.Length);
                shortMsg = shortMsg.Remove(0, shortMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : shortMsg.Length);
                asciiMsg = asciiMsg.Remove(0, asciiMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : asciiMsg.Length);
            }
            return ret;
        }

        /// <summary>
        /// The enumerator keeps the list and offset as they are now, without the lock; Add or
        /// unpausing while it iterates can change what it returns.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return new MyEnumerator(messages, indexOffset);
        }

        IEnumerator<string[]> IEnumerable<string[]>.GetEnumerator() {
            return new MyEnumerator(messages, indexOffset);
        }

        private class MyEnumerator : IEnumerator<string[]> {
            private List<string[]> messages;
            private int indexOffset;
            private int position = -1;

            public MyEnumerator(List<string[]> messages, int indexOffset) {
                this.messages = messages;
                this.indexOffset = indexOffset;
            }

            private string[] getCurrent() {
                try {
                    // A List indexer throws ArgumentOutOfRangeException, not
                    // IndexOutOfRangeException, and an empty list makes the modulo throw
                    // DivideByZeroException, so neither is turned into InvalidOperationException
                    // here.
                    return messages[(position + indexOffset) % messages.Count];
                } catch(IndexOutOfRangeException) {
                    throw new InvalidOperationException();
                }
            }

            object IEnumerator.Current {
                get {
                    return getCurrent();
                }
            }

            bool IEnumerator.MoveNext() {
                position++;
                return (position < messages.Count);
            }

            void IEnumerator.Reset() {
                position = -1;
            }

            void IDisposable.Dispose() {
                messages = null;
            }

            string[] IEnumerator<string[]>.Current {
                get {
                    return getCurrent();
                }
            }
        }
    }
}
