/*
 * Enumerations with fixed integer values for message formats, byte order, signal types, database
 * file types and compatibility states.
 */
using System;

namespace SelveDor
{
  public enum MessageFormat
  {
    Standard = 0,
    Extended = 1,
    Independent_Signal = 2
  }
  public enum DatabaseByteOrder
  {
    /// <summary>
    /// Motorola is the usual name for big-endian byte order, and Intel for little-endian.
    /// </summary>
    Motorola = 0,
    Intel = 1
  }
  public enum DatabaseSignalType
  {
    ASC = 0,
    BCD = 1,
    BLN = 2,
    DFP = 3,
    ENM = 4,
    PKT = 5,
    SFP = 6,
    SNM = 7,
    UCD = 8,
    UNM = 9
  }
  public enum DatabaseFileType
  {
    KDF = 0,
    DBC = 1,
    UEF = 2,
    XML = 3
  }
  public enum DatabaseCompatabilityState
  {
    Used = 0,
    NotUsed = 1,
    Obsolete = 2
  }
}
