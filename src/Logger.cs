/*
 * Writes message logs to text files, buffering lines in memory and appending them from a timer
 * thread. WriteHeader starts a session: it picks the file, writes a header block, arms flushTimer
 * and sets CurrentLogging. AddMessage cuts each message's columns into chunks of charsPerLine
 * characters, joins them with tabs, optionally thins them by decimation, and queues them under
 * lock(buffer), which flush also takes. WriteFooter stops the timer and flushes, and in
 * single-file mode it copies the temp file into the chosen file. In multi-file mode each file is
 * written in place, and AddMessage rolls over to a new stamped file after LoggingMessagesPerFile
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Diagnostics;
using SelveDor.Properties;

namespace SelveDor
{
  public class Logger
  {
    public enum Logging
    {
      Off = 0,
      Raw,
      Decode,
      Short,
      ASCII,
      WYSIWYG
    }

    private MainForm mainForm;
    /// <summary>
    /// Filled by AddMessage and emptied by flush on the timer thread; both touch it only inside
    /// lock(buffer).
    /// </summary>
    private List<string> buffer;
    private Logging currentLogging;
    private string tempFilePath;
    /// <summary>
    /// System.Threading.Timer that calls flush. It is created stopped and is armed only by
    /// WriteHeader, ApplyFlushTimeChange or AddMessage.
    /// </summary>
    private Timer flushTimer;
    /// <summary>
    /// Width in characters of one chunk of a column. WriteHeader sets it to three times the display
    /// line length, so a length of 16 gives 48.
    /// </summary>
    private Int32 charsPerLine;
    private Int32 messageCounter;
    /// <summary>
    /// Counts chunk lines so that, with decimation on, only every LogDeciminationStep-th one is
    /// kept.
    /// </summary>
    private Int32 deciminationCounter;
    private string currentLogFile;
    private DateTime start;
    private DateTime stop;
    /// <summary>
    /// Previous four-hex-digit value read from column 5. It starts at 0, so the first difference
    /// equals the value itself.
    /// </summary>
    private Int32 prev;
    private Int32 difference;
    private string dataColumn ;
    private string hexDigits ;
    /// <summary>
    /// Copy of the last WriteHeader arguments in multi-file mode, so a rollover can start the next
    /// file with the same header.
    /// </summary>
    private struct loggingDataToBeSaved
         {
           public Logging mode;
           public string deviceFirmware;
           public bool filtersEnabled;
           public bool decimationEnabled;
           public bool emulationEnabled;
           public string[] columnHeaders;
         }
    private loggingDataToBeSaved savedHeader;


    public int MessageCounter
    {
      get { return messageCounter; }
      set { messageCounter = value; }
    }

    public Logging CurrentLogging
    {
      get { return currentLogging; }
    }

    public string CurrentLogFile
    {
      get { return currentLogFile; }
    }

    public Logger()
    {
      mainForm = MainForm.GetInstance();
      messageCounter = 0;
      deciminationCounter = 0;
      savedHeader = new loggingDataToBeSaved();
      buffer = new List<string>();
      // A due time of Timeout.Infinite leaves the timer idle until a header is written; the period
      // is LogFlushTime seconds.
      flushTimer = new Timer(flush, null, Timeout.Infinite, Settings.Default.LogFlushTime * 1000);
    }

    /// <summary>
    /// In single-file mode the temp file is removed when the object is finalized; multi-file logs
    /// are kept.
    /// </summary>
    ~Logger()
    {
      currentLogging = Logging.Off;

      if (!Settings.Default.MultiFileLoggingEnabled)
      {
        deleteTempFile();
      }

      // At exit Mono can start no timer thread, which Dispose may need.
      if (!Environment.HasShutdownStarted)
      {
        flushTimer.Dispose();
      }
    }

    /// <summary>
    /// Does nothing unless deviceFirmware is non-empty and at least one column header is given;
    /// otherwise CurrentLogging stays unchanged.
    /// </summary>
    public void WriteHeader(Logging mode, string deviceFirmware, bool filtersEnabled, bool emulationEnabled, bool decimationEnabled, params string[] columnHeaders)
    {
      if (!string.IsNullOrEmpty(deviceFirmware) && columnHeaders.Length > 0)
      {
        if (Settings.Default.MultiFileLoggingEnabled)
        {
          // Every ".txt" is removed from the configured name and the current time is appended.
          // Slashes and colons are replaced because Windows file names cannot hold them.
          string stampedName = Settings.Default.LoggingFilename.Replace(".txt", "") + " " + DateTime.Now.ToString().Replace('/', '-').Replace(':', ';');
          tempFilePath = stampedName + ".txt";
          // A rollover within the same second gives the same name, so a count tells the files
          // apart.
          for (Int32 n = 2; File.Exists(tempFilePath); n++)
          {
            tempFilePath = stampedName + " (" + n + ").txt";
          }
          currentLogFile = tempFilePath;
          savedHeader.mode = mode;
          savedHeader.deviceFirmware = deviceFirmware;
          savedHeader.filtersEnabled = filtersEnabled;
          savedHeader.emulationEnabled = emulationEnabled;
          savedHeader.decimationEnabled = decimationEnabled;
          savedHeader.columnHeaders = columnHeaders;
        }
        else
        {
          // Single-file mode writes to a fresh temp file, whose content WriteFooter later copies
          // to the user's file.
          tempFilePath = Path.GetTempFileName();
        }

        charsPerLine = Settings.Default.MsgViewDisplayLineLength * 3;

        using (StreamWriter writer = File.AppendText(tempFilePath))
        {
          writer.WriteLine(";*********************************************************");
          start = DateTime.Now;
          writer.WriteLine("; Log Started: " + start.ToString("G"));
          writer.WriteLine("; Log Type: " + mode);
          // Each comma-separated firmware entry goes on its own line, which starts with a
          // semicolon and is indented under the first entry.
          writer.WriteLine("; Saint firmware: " + deviceFirmware.Replace(",", "\r\n;                 "));
          writer.WriteLine("; GalteMex Monitor 2 version: " + AboutBox.AssemblyVersion);
          writer.WriteLine("; GalteMex Engine 2 version: " + mainForm.GalteMexEngine2Version);            
          writer.WriteLine("; Filters Enabled: " + (filtersEnabled ? "yes" : "no"));
          writer.WriteLine("; Emulation Enabled: " + (emulationEnabled ? "yes" : "no"));
          writer.WriteLine("; Decimation Enabled: " + (decimationEnabled ? "yes" : "no"));
          if (!Settings.Default.MultiFileLoggingEnabled)
          {
            // WriteFooter later replaces this marker with the user's comment.
            writer.WriteLine("; Comments: #INSERT COMMENT HERE#");
          }
          else writer.WriteLine("; Comments: " + Settings.Default.LoggingMultiFileComments);

          writer.WriteLine(";*********************************************************");
          string colHeadersString = string.Join("\t", columnHeaders);
          writer.WriteLine(";" + colHeadersString);

          // Builds an underline that matches the header row: every character except tabs becomes a
          // dash, so "Port\tMsg" gives "----\t---".
          StringBuilder sb = new StringBuilder(colHeadersString);

          for (Int32 i = 0; i < sb.Length; i++)
          {
            if (sb[i] != '\t')
            {
              sb[i] = '-';
            }
          }
          writer.WriteLine(";" + sb.ToString());
        }

        // The first flush comes after LogFlushTime seconds, and later flushes follow every
        // LogFlushTime seconds.
        flushTimer.Change(Settings.Default.LogFlushTime * 1000, Settings.Default.LogFlushTime * 1000);

        currentLogging = mode;
      }
    }

    /// <summary>
    /// Ends a session. Logging is switched off and the timer stopped before the final flush, so no
    /// later tick writes into a file being copied.
    /// </summary>
    public void WriteFooter(string comment, string filePath)
    {
      currentLogging = Logging.Off;
      flushTimer.Change(Timeout.Infinite, Settings.Default.LogFlushTime * 1000);
      flush(null);

      // Nothing is written unless both a target path and a log file exist. In single-file mode
      // deleteTempFile empties tempFilePath, so a second call writes nothing.
      if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(tempFilePath))
      {
        using (StreamWriter writer = File.AppendText(filePath))
        {

          if (!Settings.Default.MultiFileLoggingEnabled)
          {
            using (StreamReader reader = File.OpenText(tempFilePath))
            {
              Int32 i = 0;
              while (!reader.EndOfStream)
              {
                if ((i > 4) && (i < 38))
                {
                  writer.WriteLine(reader.ReadLine().Replace("#INSERT COMMENT HERE#", comment));
                }
                else writer.WriteLine(reader.ReadLine());
                i++;
              }
            }
          }

          // In multi-file mode the copy above is skipped, so only this footer is appended; the
          // rollover in AddMessage passes the current log file as filePath.
          writer.WriteLine("\r\n;*********************************************************");
          stop = DateTime.Now;
          writer.WriteLine("; Log Stopped: " + stop.ToString("G"));
          // Elapsed time since WriteHeader set start, printed as a TimeSpan.
          writer.WriteLine("; Cumulative Time: " + (stop - start));
          writer.WriteLine(";*********************************************************\r\n");

        }
      }

      if (!Settings.Default.MultiFileLoggingEnabled)
        {
          deleteTempFile();

        }
    }

    public void AddMessage(params string[] list)
    {
      // A null array is ignored.
      if (list != null)
      {
        Int32 longestLength = 0;
        // The trimming and chunking below write into the passed array itself.
        for (Int32 i = 0; i < list.Length; i++)
        {
          if (list[i] != null)
          {
            list[i] = list[i].Trim();
            longestLength = Math.Max(longestLength, list[i].Length);
          }
          else
          {
            // A null column is logged as an empty one.
            list[i] = string.Empty;
          }
        }

        // Number of output lines for this message. With charsPerLine 48 and a longest column of
        // 100 characters, ceil(100/48) = 3 lines, each holding the next 48 characters of every
        // column. If every column is empty, no line is made.
        Int32 iterations = Convert.ToInt32(Math.Ceiling((double)longestLength / charsPerLine));
        // Only Raw and Short logs hold hex in column six, which the decimation change is read from.
        bool hexData = currentLogging == Logging.Raw || currentLogging == Logging.Short;

        lock (buffer)
        {
          while (iterations-- > 0)
          {
            string line = string.Empty;

            if (!Settings.Default.LogDeciminationEnabled)
            {
              for (Int32 i = 0; i < list.Length; i++)
              {
                if (i != 0)
                {
                  line += "\t";
                }

                // Takes this line's share of the column and removes it, so the next iteration
                // continues where this one stopped.
                line += list[i].Substring(0, list[i].Length >= charsPerLine ? charsPerLine : list[i].Length);
                list[i] = list[i].Remove(0, list[i].Length >= charsPerLine ? charsPerLine : list[i].Length);

              }

              buffer.Add(line);
              messageCounter++;

              if (deciminationCounter == Settings.Default.LogDeciminationStep)
              {
                deciminationCounter = 0;
              }
            }

            else if ((Settings.Default.LogDeciminationEnabled) && deciminationCounter % Settings.Default.LogDeciminationStep == 0)
            {
              // When CADID is set, only kept lines whose column 3 equals it are buffered. The
              // others are dropped but still advance the counter.
              if (Settings.Default.CADID != "")
              {
                if (list[3].Equals(Settings.Default.CADID))
                {
                  for (Int32 i = 0; i < list.Length; i++)
                  {

                    if (i != 0)
                    {
                      line += "\t";
                    }

                    // Before column 2, the value formed from column 5's last two hex pairs is
                    // compared with the previous one. A column ending "1A 2B" gives "1A2B" = 6699,
                    // and with prev 6690 the text 9 is placed directly in front of column 2.
                    if (i == 2 && hexData)
                    {
                      dataColumn  = list[5];
                      hexDigits  = dataColumn.Substring(dataColumn.Length-5, 2);
                      hexDigits += dataColumn.Substring(dataColumn.Length - 2, 2);
                      difference = Math.Abs(Int32.Parse(hexDigits, System.Globalization.NumberStyles.HexNumber) - prev);
                      prev = Int32.Parse(hexDigits, System.Globalization.NumberStyles.HexNumber);
                      line += Convert.ToString(difference);
                    }

                    line += list[i].Substring(0, list[i].Length >= charsPerLine ? charsPerLine : list[i].Length);
                    list[i] = list[i].Remove(0, list[i].Length >= charsPerLine ? charsPerLine : list[i].Length);
                  }

                  buffer.Add(line);
                  messageCounter++;
                }

                if (deciminationCounter == Settings.Default.LogDeciminationStep)
                {
                  deciminationCounter = 0;
                }
              }    //CAdID != ""
              else                     //CAdID = ""
              {
                // With no CADID, every kept line is built the same way as above, including the
                // difference in front of column 2.
                for (Int32 i = 0; i < list.Length; i++)
                {

                  if (i != 0)
                  {
                    line += "\t";
                  }

                  if (i == 2 && hexData)
                  {
                    dataColumn = list[5];
                    hexDigits = dataColumn.Substring(dataColumn.Length - 5, 2);
                    hexDigits += dataColumn.Substring(dataColumn.Length - 2, 2);
                    difference = Math.Abs(Int32.Parse(hexDigits, System.Globalization.NumberStyles.HexNumber) - prev);
                    prev = Int32.Parse(hexDigits, System.Globalization.NumberStyles.HexNumber);
                    line += Convert.ToString(difference);
                  }
					 
                  line += list[i].Substring(0, list[i].Length >= charsPerLine ? charsPerLine : list[i].Length);
                  list[i] = list[i].Remove(0, list[i].Length >= charsPerLine ? charsPerLine : list[i].Length);
                    }

                buffer.Add(line);
                messageCounter++;

                if (deciminationCounter == Settings.Default.LogDeciminationStep)
                {
                  deciminationCounter = 0;
                }
                      }
                    }//decimation enabled
            // The counter steps once per chunk line, whether or not the line was kept, so one long
            // message can use up several decimation steps.
            deciminationCounter++;
            
          }

          // A full buffer makes the timer fire at once on its own thread instead of waiting for
          // the period.
          if (buffer.Count >= Settings.Default.LogBuffer)
          {
            flushTimer.Change(0, Settings.Default.LogFlushTime * 1000);
          }

          // A message of several chunks can step past the count in one call, so reaching or passing
          // it rolls over.
          if (messageCounter >= Settings.Default.LoggingMessagesPerFile && Settings.Default.MultiFileLoggingEnabled)
          {
            flushTimer.Change(0, Settings.Default.LogFlushTime * 1000);
            // The lock on buffer is held here, and the flush inside WriteFooter takes it again,
            // which lock allows on the same thread. The old file gets its footer, and WriteHeader
            // then opens a new stamped file with the saved settings.
            WriteFooter("", tempFilePath);
            WriteHeader(savedHeader.mode, savedHeader.deviceFirmware, savedHeader.filtersEnabled, savedHeader.emulationEnabled, savedHeader.decimationEnabled, savedHeader.columnHeaders);
            // The counters are reset so the new file counts from zero and decimation restarts on a
            // kept line.
            messageCounter = 0;
            deciminationCounter = 0;
          }

        }
      }
    }

    /// <summary>
    /// Runs as the timer callback and is also called directly from WriteFooter. It appends all
    /// queued lines to the current log file and empties the buffer, dropping the lines if no file
    /// is set.
    /// </summary>
    private void flush(object stateInfo)
    {
      lock (buffer)
      {
        if (!string.IsNullOrEmpty(tempFilePath))
        {
          using (StreamWriter writer = File.AppendText(tempFilePath))
          {
            foreach (string line in buffer)
            {
              writer.WriteLine(line);
            }
          }
        }

        buffer.Clear();
      }
    }

    private void deleteTempFile()
    {
      if (!string.IsNullOrEmpty(tempFilePath))
      {
        try
        {
          File.Delete(tempFilePath);
          // The path is cleared only after a successful delete; on failure it is kept and the
          // failure is traced.
          tempFilePath = string.Empty;
        }

        catch
        {
          Trace.WriteLine(tempFilePath + " was not deleted.");
        }
      }
    }

    /// <summary>
    /// Applies a changed LogFlushTime to a running session. With logging off the timer stays
    /// stopped, and WriteHeader picks up the new value.
    /// </summary>
    public void ApplyFlushTimeChange()
    {
      if (currentLogging != Logging.Off)
      {
        flushTimer.Change(Settings.Default.LogFlushTime * 1000, Settings.Default.LogFlushTime * 1000);
      }
    }
  }
}
