/*
 * Keeps a fixed-capacity ring buffer of display rows. ConvertToArrays splits each incoming message
 * into rows of at most 3 * bytesPerLine characters per text column. Add writes these rows into the
 * live ring, or into a second ring of the same capacity while Paused is set. Once a ring is full,
 * each new row overwrites the oldest one and moves that ring's offset on. Clearing Paused merges
 * the paused ring into the live one under the same lock. The indexer and the enumerator both read
 * the live ring oldest-first by adding the offset modulo the row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SelveDor {
    // Buffers messages into a FIFO queue using Lists
    // Fasted when indexing, but the maximum size must be known beforehand
    public class LineBufferList : MessageList, IEnumerable<string[]>{
        /// <summary>
        /// Live ring read by Count, the indexer and the enumerator; it grows with Add up to
        /// bufferSize, after which its slots are overwritten in place.
        /// </summary>
        private List<string[]> messages;
        /// <summary>
        /// Rows that arrive while paused, kept with the same capacity and overwrite rule as the
        /// live ring and emptied into it on unpause.
        /// </summary>
        private List<string[]> pausedMessages;
        /// <summary>
        /// Holds the live list only for the moment of the swap on unpause.
        /// </summary>
        private List<string[]> temp;
        private int bufferSize;
        private int bytesPerLine;
        /// <summary>
        /// Slot of the oldest live row, which is also the next slot Add overwrites; it stays 0
        /// until the ring is full.
        /// </summary>
        int indexOffset;
        /// <summary>
        /// Same role as indexOffset, for the paused ring.
        /// </summary>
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
        /// The whole message is converted before any row is stored. Example with bufferSize 3 and a
        /// full ring at offset 2: the next row replaces slot 2, and the offset wraps to 0, where
        /// the now-oldest row sits.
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
                            // A full paused ring already holds the newest bufferSize rows, and an
                            // empty live ring has nothing to keep, so in both cases the lists are
                            // swapped instead of copied; the old live list becomes the paused
                            // buffer and is emptied.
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
                // Setting true only raises the flag, and later Add calls then route rows to the
                // paused ring.
                paused = value;
            }
        }

        /// <summary>
        /// Empties both rings and resets both offsets but leaves the Paused flag as it is.
        /// </summary>
        public override void Clear() {
            lock(this) {
                indexOffset = 0;
                messages.Clear();
                pausedIndexOffset = 0;
                pausedMessages.Clear();
            }
        }

        /// <summary>
        /// Capacity given to the constructor, not the number of stored rows.
        /// </summary>
        public override int Size {
            get {
                return bufferSize;
            }
        }

        /// <summary>
        /// Counts live rows only; rows held while paused are not included until unpause.
        /// </summary>
        public override int Count {
            get {
                int ret;
                lock(this) {
                    ret = messages.Count;
                }
                return ret;
            }
        }

        /// <summary>
        /// Index 0 is the oldest live row. With bufferSize 4 after six rows r0..r5, the list is
        /// [r4, r5, r2, r3] at offset 2, so index 0 reads slot 2 (r2) and index 3 reads slot 1
        /// (r5).
        /// </summary>
        public override string[] this[int index] {
            get {
                string[] ret;
                lock(this) {
                    if(index < 0 || index >= messages.Count) {
                        throw new ArgumentOutOfRangeException("index", index, "index is out of bounds");
                    }
                    ret = messages[(index + indexOffset) % messages.Count];
                }
                return ret;
            }
        }

        /// <summary>
        /// The four text columns are trimmed before splitting. The row count comes from the longest
        /// column, so shorter columns yield empty strings in later rows. Example with bytesPerLine
        /// 8 (width 24): a 50-character raw column gives ceil(50/24) = 3 rows of 24, 24 and 2
        /// characters. If all four columns are empty, no rows are made and Add stores nothing.
        /// </summary>
        private static string[][] ConvertToArrays(string msgNumber, string port, string txRx, string busType, string relTS, string absTS, string rawMsg, string decodeMsg, string shortMsg, string asciiMsg, int bytesPerLine) {
            rawMsg = rawMsg.Trim();
            decodeMsg = decodeMsg.Trim();
            shortMsg = shortMsg.Trim();
            asciiMsg = asciiMsg.Trim();
            int length = Math.Max(rawMsg.Length, Math.Max(decodeMsg.Length, Math.Max(shortMsg.Length, asciiMsg.Length)));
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
                    // type 2 means the raw column fits in the first row, 1 means exactly two
                    // characters spill past it, and 0 covers any other remainder.
                    if(remD == 0) {
                        type = 2;
                    } else if(remD == 2) {
                        type = 1;
                    } else {
                        type = 0;
                    }
                    // hexInfo holds only the first raw chunk and type, and every later row of the
                    // same message repeats it.
                    hexInfo = _rawMsg + "," + type;
                    ret[i] = new string[]{msgNumber, port, txRx, busType, relTS, absTS, _rawMsg, _decodeMsg, _shortMsg, _asciiMsg, hexInfo};
                } else {
                    // Continuation rows leave the six metadata columns empty.
                    ret[i] = new string[]{"", "", "", "", "", "", _rawMsg, _decodeMsg, _shortMsg, _asciiMsg, hexInfo};
                }
                // Cut off what this row used, so the next pass takes the following chunk of each
                // column.
                rawMsg = rawMsg.Remove(0, rawMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : rawMsg.Length);
                decodeMsg = decodeMsg.Remove(0, decodeMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : decodeMsg.Length);
                shortMsg = shortMsg.Remove(0, shortMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : shortMsg.Length);
                asciiMsg = asciiMsg.Remove(0, asciiMsg.Length >= 3 * bytesPerLine ? 3 * bytesPerLine : asciiMsg.Length);
            }
            return ret;
        }

        /// <summary>
        /// Both enumerators take the live list object and offset as they are at this moment,
        /// without taking the lock.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return new MyEnumerator(messages, indexOffset);
        }

        IEnumerator<string[]> IEnumerable<string[]>.GetEnumerator() {
            return new MyEnumerator(messages, indexOffset);
        }

        /// <summary>
        /// Walks Count rows from position 0, mapping each through the stored offset as the indexer
        /// does, so rows come oldest-first.
        /// </summary>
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

            /// <summary>
            /// The list's Count is read again on every call rather than fixed at creation.
            /// </summary>
            bool IEnumerator.MoveNext() {
                position++;
                return (position < messages.Count);
            }

            void IEnumerator.Reset() {
                position = -1;
            }

            /// <summary>
            /// Drops the list reference and leaves the buffer itself untouched.
            /// </summary>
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
