/*
 * Abstract store of display rows with three implementations. GetInstance picks one by type and
 * hands the buffer size and bytes per line to the chosen constructor unchanged.
 */
namespace SelveDor {
    // Buffers messages into enumerable string[]
    public abstract class MessageList {
        public enum MessageListType {
            MsgBuffer,
            LineBuffer,
            BytePtr
        }

        public static MessageList GetInstance(int bufferSize, int bytesPerLine, MessageListType type) {
            switch (type) {
                case MessageListType.MsgBuffer:
                    return new MessageBufferList(bufferSize, bytesPerLine);
                case MessageListType.LineBuffer:
                    return new LineBufferList(bufferSize, bytesPerLine);
                case MessageListType.BytePtr:
                    return new BytePtrList(bufferSize, bytesPerLine);
                // A value cast to MessageListType outside the three names gets null, not an
                // exception.
                default:
                    return null;
            }
        }

        public abstract void Add(string msgNumber, string port, string txRx, string busType, string relTS, string absTS, string rawMsg, string decodeMsg, string shortMsg, string asciiMsg);
        /// <summary>
        /// The six-field overload fills fewer columns than the ten-field one, and has relTS and
        /// txRx in swapped places.
        /// </summary>
        public abstract void Add(string msgNumber, string port, string relTS, string busType, string txRx, string msg);
        public abstract bool Paused { get; set; }
        public abstract void Clear();
        public abstract int Size { get; }
        public abstract int Count { get; }
        public abstract string[] this[int index] { get; }
    }
}
