/*
 * Keeps at most bufferSize recent bus messages in a ring buffer and presents them as a flat list
 * of display rows, each message split into rows of 3 * bytesPerLine characters. Both Add overloads
 * build a message, give it a running end line number, and either append it or overwrite the oldest
 * slot once the buffer is full. lineNumOffset and totalLineCount are updated on each add so the
 * indexer can map a row number back to a stored message. The indexer and GetMessage search the two
 * sorted halves of the ring with a binary search that ends in a short linear scan. Every member
 * that reads or changes the shared state takes lock(this).
 */
using System;
using System.Collections.Generic;

namespace SelveDor
{
    public class MessageBufferList : MessageList
    {
        /// <summary>
        /// One stored message, already cut into display rows; the header fields appear only on its
        /// first row.
        /// </summary>
        class message
        {
            /// <summary>
            /// One string array per display row, all of the same width for a given constructor:
            /// eleven columns here, six in the simple form.
            /// </summary>
            public string[][] msgLines;
            public int numOfLines;
            /// <summary>
            /// The running line number just past this message's last row. The message spans
            /// [endLineNum - numOfLines, endLineNum). For example, three messages of 2, 3 and 1
            /// lines get 2, 5 and 6.
            /// </summary>
            public long endLineNum;

            /// <summary>
            /// Pads all four text forms to the same row count, so a shorter form gives "" on later
            /// rows.
            /// </summary>
            public message(string msgNumber, string port, string txRx, string busType, string relTS, string absTS, 
                string rawMsg, string decodeMsg, string shortMsg, string asciiMsg, int bytesPerLine)
            {
                rawMsg = rawMsg.Trim();
                decodeMsg = decodeMsg.Trim();
                shortMsg = shortMsg.Trim();
                asciiMsg = asciiMsg.Trim();

                // The longest trimmed form decides the row count, e.g. with bytesPerLine 8
                // (24-character rows) and a longest form of 50 characters, Ceiling(50 / 24.0)
                // gives 3 rows.
                int maxLength = Math.Max(rawMsg.Length, Math.Max(decodeMsg.Length, Math.Max(shortMsg.Length, asciiMsg.Length)));
                // If every form trims to empty, this is 0 and the message adds no rows at all.
                numOfLines = (int)Math.Ceiling((double)maxLength / (3 * bytesPerLine));
                msgLines = new string[numOfLines][];

                // The first hex chunk, repeated in the last column of every row so later rows
                // still carry it.
                string hex0 = "";

                for (int i = 0; i < numOfLines; i++)
                {
                    // Each pass takes up to one row width from the front; the matching Remove
                    // calls below consume it for the next pass.
                    string hexLine = rawMsg.Substring(0, rawMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : rawMsg.Length);
                    string decodeLine = decodeMsg.Substring(0, decodeMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : decodeMsg.Length);
                    string shortLine = shortMsg.Substring(0, shortMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : shortMsg.Length);
                    string asciiLine = asciiMsg.Substring(0, asciiMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : asciiMsg.Length);

                    if (i == 0)
                    {
                        hex0 = hexLine;
                        msgLines[i] = new string[] { msgNumber, port, txRx, busType, relTS, absTS, 
                        hexLine, decodeLine, shortLine, asciiLine, hex0};
                    }
                    else
                    {
                        // Continuation rows blank the six header columns and keep only the text
                        // columns and hex0.
                        msgLines[i] = new string[] {"", "","","","","", 
                        hexLine, decodeLine, shortLine, asciiLine, hex0};
                    }

                    rawMsg = rawMsg.Remove(0, rawMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : rawMsg.Length);
                    decodeMsg = decodeMsg.Remove(0, decodeMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : decodeMsg.Length);
                    shortMsg = shortMsg.Remove(0, shortMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : shortMsg.Length);
                    asciiMsg = asciiMsg.Remove(0, asciiMsg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : asciiMsg.Length);
                }
            }

            /// <summary>
            /// Same row splitting as above, but for a single text column; the first row holds
            /// msgNumber, port, relTS, busType, txRx in that order.
            /// </summary>
            public message(string msgNumber, string port, string relTS, string busType, string txRx, string msg, int bytesPerLine)
            {
                msg = msg.Trim();
                numOfLines = (int)Math.Ceiling((double)msg.Length / (3 * bytesPerLine));
                msgLines = new string[numOfLines][];

                for (int i = 0; i < numOfLines; i++)
                {
                    string msgLine = msg.Substring(0, msg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : msg.Length);

                    if (i == 0)
                    {
                        msgLines[i] = new string[] { msgNumber, port, relTS, busType, txRx, msgLine };
                    }
                    else
                    {
                        msgLines[i] = new string[] { "", "", "", "", "", msgLine };
                    }

                    msg = msg.Remove(0, msg.Length >= (3 * bytesPerLine) ? (3 * bytesPerLine) : msg.Length);
                }
            }

        }

        /// <summary>
        /// Ring storage: before it is full, slots are in arrival order; once full, the oldest
        /// message sits at indexOffset and the slots wrap from there.
        /// </summary>
        private List<message> messages;
        private int bufferSize;
        private int bytesPerLine;
        /// <summary>
        /// Next slot to overwrite, and the position of the oldest message once the buffer is full;
        /// 0 while it is still filling.
        /// </summary>
        private int indexOffset;
        /// <summary>
        /// Sum of numOfLines over the stored messages; this is the row count the indexer exposes.
        /// </summary>
        private int totalLineCount;
        /// <summary>
        /// endLineNum of the last evicted message, so endLineNum - lineNumOffset gives a row
        /// position counted from the oldest stored message.
        /// </summary>
        private long lineNumOffset;

        public MessageBufferList(int bufferSize, int bytesPerLine)
        {
            messages = new List<message>();
            this.bufferSize = bufferSize;
            this.bytesPerLine = bytesPerLine;
        }


        #region SaintTraffic

        public override void Add(string msgNumber, string port, string txRx, string busType, string relTS, string absTS,
                                string rawMsg, string decodeMsg, string shortMsg, string asciiMsg)
        {
            lock (this)
            {
                message msg = new message(msgNumber, port, txRx, busType, relTS, absTS, rawMsg, decodeMsg, shortMsg, asciiMsg, this.bytesPerLine);
                if (messages.Count < this.bufferSize)
                {
                    // The newest message is the last slot while filling, so its endLineNum
                    // continues the running count.
                    long previousLineNum = messages.Count > 0 ? messages[messages.Count - 1].endLineNum : 0;
                    msg.endLineNum = previousLineNum + msg.numOfLines;
                    messages.Add(msg);
                }
                else
                {
                    // Once full, the newest message is just before indexOffset, or in the last
                    // slot when indexOffset has wrapped to 0.
                    long previousLineNum = indexOffset > 0 ? messages[indexOffset - 1].endLineNum : messages[messages.Count - 1].endLineNum;
                    msg.endLineNum = previousLineNum + msg.numOfLines;
                    // Example: with messages of 2, 3 and 1 rows (ends 2, 5, 6) and a new 4-row
                    // one, the new end is 10, lineNumOffset becomes 2 and totalLineCount goes from
                    // 6 to 8.
                    lineNumOffset = messages[indexOffset].endLineNum;
                    totalLineCount -= messages[indexOffset].numOfLines;
                    messages[indexOffset++] = msg;
                    // Wrapping keeps indexOffset within the slots, so it always points at the
                    // oldest message.
                    if (indexOffset >= messages.Count)
                    {
                        indexOffset = 0;
                    }
                }
                totalLineCount += msg.numOfLines;
            }


        }

        #endregion SaintTraffic

        #region SimpleBus

        /// <summary>
        /// Same ring logic as the other Add overload, for the six-column message form.
        /// </summary>
        public override void Add(string msgNumber, string port, string relTS, string busType, string txRx, string msg)
        {
            lock (this)
            {
                message m = new message(msgNumber, port, relTS, busType, txRx, msg, this.bytesPerLine);
                if (messages.Count < this.bufferSize)
                {
                    long previousLineNum = messages.Count > 0 ? messages[messages.Count - 1].endLineNum : 0;
                    m.endLineNum = previousLineNum + m.numOfLines;
                    messages.Add(m);
                }
                else
                {
                    long previousLineNum = indexOffset > 0 ? messages[indexOffset - 1].endLineNum : messages[messages.Count - 1].endLineNum;
                    m.endLineNum = previousLineNum + m.numOfLines;
                    lineNumOffset = messages[indexOffset].endLineNum;
                    totalLineCount -= messages[indexOffset].numOfLines;
                    messages[indexOffset++] = m;
                    if (indexOffset >= messages.Count)
                    {
                        indexOffset = 0;
                    }
                }
                totalLineCount += m.numOfLines;
            }
        }

        #endregion SimpleBus

        /// <summary>
        /// Always reports not paused; assignments are ignored.
        /// </summary>
        public override bool Paused { get { return false; } set { } }


        /// <summary>
        /// Resets the running line numbers together with the list, so the next message starts again
        /// at endLineNum 0.
        /// </summary>
        public override void Clear()
        {
            lock (this)
            {
                indexOffset = 0;
                totalLineCount = 0;
                lineNumOffset = 0;
                messages.Clear();
            }
        }

        /// <summary>
        /// Capacity in messages, not in display rows; compare Count.
        /// </summary>
        public override int Size
        {
            get { return bufferSize; }
        }

        /// <summary>
        /// Number of display rows, not of messages.
        /// </summary>
        public override int Count
        {
            get
            {
                int count;
                lock (this)
                {
                    count = totalLineCount;
                }
                return count;
            }
        }

        public override string[] this[int index]
        {

            get
            {
                string[] returnValue;
                lock (this)
                {
                    // Rows run from 0 to totalLineCount - 1 counted from the oldest stored
                    // message.
                    if (index < 0 || index >= totalLineCount)
                    {
                        throw new ArgumentOutOfRangeException("index", index, "index is out of bounds");
                    }

                    returnValue = GetMessage(index);
                }
                return returnValue;
            }
        }


        /// <summary>
        /// Returns the display row at position row, counting from the oldest stored message;
        /// lock(this) is reentrant, so calling this from the indexer is fine.
        /// </summary>
        private string[] GetMessage(int row)
        {
            lock (this)
            {
                int start, end, mid;

                // With indexOffset at 0 the slots are already ordered from oldest to newest, so
                // one range covers them all.
                if (indexOffset == 0)
                {
                    start = 0;
                    end = messages.Count - 1;
                }
                else if (row < (messages[0].endLineNum - lineNumOffset - messages[0].numOfLines))
                {
                    // The row comes before the message in slot 0, so it lies in the older run from
                    // indexOffset to the end of the list.
                    start = indexOffset;
                    end = messages.Count - 1;
                }
                else if (row < (messages[0].endLineNum - lineNumOffset))
                {
                    // In the example above, row 5 falls in slot 0 (rows 4 to 7), so this returns
                    // its msgLines[1].
                    return messages[0].msgLines[row - ((messages[0].endLineNum - lineNumOffset) - messages[0].numOfLines)];
                }
                else
                {
                    // Otherwise the row lies in the newer run, from slot 0 up to just before
                    // indexOffset.
                    start = 0;
                    end = indexOffset - 1;
                }

                // The binary search narrows the range until it holds ten messages or fewer; the
                // loop below finishes the search.
                while ((end - start) > 10)
                {
                    mid = start + ((end - start) / 2);

                    if (row < (messages[mid].endLineNum - lineNumOffset - messages[mid].numOfLines))
                    {
                        end = mid - 1;
                    }
                    else if (row < (messages[mid].endLineNum - lineNumOffset))
                    {
                        return messages[mid].msgLines[row - ((messages[mid].endLineNum - lineNumOffset) - messages[mid].numOfLines)];
                    }
                    else
                    {
                        start = mid + 1;
                    }
                }

                // Within the range, the first message whose end lies past row holds it; in the
                // example, row 1 hits slot 1 (rows 0 to 2) and returns its msgLines[1].
                for (int i = start; i <= end; i++)
                {
                    if (row < (messages[i].endLineNum - lineNumOffset))
                    {
                        return messages[i].msgLines[row - ((messages[i].endLineNum - lineNumOffset) - messages[i].numOfLines)];
                    }
                }

                // When no message matches, an array of eleven null entries is returned.
                return new string[11];
            }
        }
    }
}
