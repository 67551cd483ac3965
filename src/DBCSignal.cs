/*
 * Holds one signal definition read from a DBC database and works out the numbers needed to find
 * and scale it. The constructor takes the fields of a signal line as text and converts them. For
 * Motorola byte order it turns the given start bit into a different start position, while Intel
 * start bits are kept as given. setType can later replace the type chosen from the sign field, and
 * it keeps the display text in value_type in step with it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelveDor {
    public class DBCSignal {
        /// <summary>
        /// Stays UNM unless the sign field is "-" or setType changes it.
        /// </summary>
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

            // Sign text other than "+" or "-" leaves value_type null and type at UNM.
            if (value_type.Equals("+")) {
                this.value_type = "Unsigned";
            }
            else if (value_type.Equals("-")) {
                this.value_type = "Signed";
                type = DatabaseSignalType.SNM;
            }

            // A FormatException stops at the failing field: fields parsed before it keep their
            // values, later ones stay at their defaults, and the constructor still returns
            // normally.
            try {
                if (multiplexer_indicator == 'm') {
                    // When the indicator is 'm', the value is kept as two-digit uppercase hex, so
                    // "10" becomes "0A"; text that is not a number throws here.
                    this.multiplexer = int.Parse(multiplexer).ToString("X2");
                } else {
                    this.multiplexer = multiplexer;
                }
                this.signal_size = int.Parse(signal_size);
                this.factor = double.Parse(factor);
                this.offset = double.Parse(offset);
                this.minimum = double.Parse(minimum);
                this.values = null;
                // initial_value starts as the offset, parsed from the same text a second time.
                this.initial_value = double.Parse(offset);

            //.dbc maximum fields are sometimes in the form " 1E13"; the exponent is read with the mantissa
                if (maximum.Contains("E"))
                {
                    this.maximum = double.Parse(maximum, System.Globalization.NumberStyles.Float);
                } else
                {
                    this.maximum = double.Parse(maximum);
                }

                // Any other text leaves byte_order at its default, and the test below treats every
                // value except Intel as Motorola.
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
                    // The Motorola start bit is turned into start by the first of four cases that
                    // matches, tried in order.
                    int signal_start = int.Parse(start_bit);
                    int signal_length = int.Parse(signal_size);
                    if (signal_start % 8 == 7 && signal_length % 8 == 0) {
                        // The signal begins at a byte's top bit and spans whole bytes: start bit 7
                        // with size 16 gives 0 + 1 * 8 = 8.
                        start = signal_start - 7 + (signal_length / 8 - 1) * 8;
                    }
                    else if (signal_length == 1) { // single bit signal
                        // A single bit keeps its start bit unchanged.
                        start = signal_start;
                    }
                    else if (signal_length <= signal_start%8 + 1) {
                        // The signal fits inside its first byte: start bit 5 with size 4 gives 5 -
                        // 4 + 1 = 2.
                        start = signal_start - signal_length + 1  ;
                    } else {
                        // The signal crosses byte boundaries. bitsLeft counts the bits left after
                        // the first byte, byteStart walks forward to the byte holding the last full
                        // byte's bits, and the leftover bitsLeft bits set the offset into the
                        // following byte.
                        int bitsLeft, byteStart;
                        bitsLeft = signal_length - (signal_start % 8 + 1);
                        byteStart = signal_start - (signal_start % 8);
                        byteStart += (bitsLeft / 8) * 8;
                        bitsLeft -= (bitsLeft / 8) * 8;
                        // This tests the same remainder that bitsLeft now holds; when the leftover
                        // bits are not a whole byte, the end sits in the next byte. Start 3, size
                        // 6: bitsLeft = 2, byteStart = 0, so start = 16 - 2 = 14.
                        if (((signal_length - signal_start % 8 - 1) % 8) != 0)
                        {
                            start = byteStart + 16 - bitsLeft;
                        }
                        else {
                            // The leftover bits make whole bytes: start bit 3 with size 12 gives
                            // bitsLeft 8, byteStart 8 and a remainder of 0, so start = 8.
                            start = byteStart;
                        }

                    }
                }
            }
            catch (FormatException) {
                Console.Write("Error: Cannot parse string value into int value.");
            }
        }
        /// <summary>
        /// Sets the type and rewrites value_type to match; any type other than DFP, SFP and SNM,
        /// including UNM, is shown as Unsigned.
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
}
