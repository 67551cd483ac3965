/*
 * A MessageList in which every member does nothing: the two overridden Add methods and Add(IntPtr,
 * int) discard their arguments, Clear has no body, Paused reads false and ignores writes, Size and
 * Count read 0, and the indexer returns null for any index.
 */
using System;

namespace SelveDor
{
  public class BytePtrList : MessageList
  {
    public BytePtrList(int bufferSize, int bytesPerLine)
    {
    }

    public override void Add(string msgNumber, string port, string txRx, string busType, string relTS, string absTS, string rawMsg, string decodeMsg, string shortMsg, string asciiMsg)
    {
    }

    public override void Add(string msgNumber, string port, string relTS, string busType, string txRx, string msg)
    {
    }

    public void Add(IntPtr data, int len)
    {
    }

    public override bool Paused
    {
      get { return false; }

      set { }
    }

    public override void Clear()
    {
      
    }
    public override int Size
    {
      get { return 0; }
    }

    public override int Count
    {
      get { return 0; }
    }

    public override string[] this[int index]
    {
      get { return null; }
    }
  }
}
