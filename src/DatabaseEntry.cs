/*
 * Defines an abstract base for database entries and a Signal value type that places one field
 * inside a byte payload by start bit, bit size and byte order, and also carries its scaling, units
 * and signal type. getRawValue cuts the signal's bits out of a hex payload string and returns them
 * as an even-length hex string. ToEng turns hex text into readable text according to the signal
 * type, scaling numbers as raw * factor + offset; the BLN branch alone parses its input as
 * decimal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;


namespace SelveDor {
	/// <summary>
	/// Subclasses supply copying, a value get/set pair whose setValue returns a bool, and the
	/// parser used for their values.
	/// </summary>
	public abstract class DatabaseEntry {
		public abstract DatabaseEntry Copy();

		public abstract object getValue();
		public abstract bool setValue(object value);

		public abstract DatabaseValueParser getParser();
	}

	public struct Signal
	{
		double factor;
		float offset;
		float max;
		float min;

		DatabaseSignalType type;
		int startBit;
		int size;

		string units;

		DatabaseByteOrder byteOrder;

		string comment;
		string description;
		string name;

		/// <summary>
		/// Maps "$"-prefixed hex keys such as "$A" to display text for ENM signals.
		/// </summary>
		Dictionary<string, string> values;

		/// <summary>
		/// Builds an enumerated signal: the type is fixed to ENM and min and max are set to zero.
		/// </summary>
		public Signal(string _name, Dictionary<string,string> _values, double _factor, float _offset, int _startBit, int _size,
			string _units, DatabaseByteOrder _bo, string _comment, string _description)
		{
			factor = _factor;
			offset = _offset;
			name = _name;
			values = _values;

			startBit = _startBit;
			size = _size;
			units = _units;

			byteOrder = _bo;

			comment = _comment;
			description = _description;
			type = DatabaseSignalType.ENM;
			min = 0;
			max = 0;
		}

		/// <summary>
		/// Builds a typed signal with a range; the value table is set to null.
		/// </summary>
		public Signal(string _name, DatabaseSignalType _type, float _min, float _max, double _factor, float _offset, int _startBit, int _size,
			string _units, DatabaseByteOrder _bo, string _comment, string _description)
		{
			factor = _factor;
			offset = _offset;
			name = _name;
			values = null;

			startBit = _startBit;
			size = _size;
			units = _units;

			byteOrder = _bo;

			comment = _comment;
			description = _description;
			type = _type;
			min = _min;
			max = _max;
		}
		public int StartBit
		{
			get { return this.startBit; }
		}
		public int Size
		{
			get { return this.size; }
		}
		public string Units
		{
			get { return this.units; }
		}
		public DatabaseByteOrder ByteOrder
		{
			get { return this.byteOrder; }
		}
		public string Comment
		{
			get { return this.comment; }
		}
		public string Description
		{
			get { return this.description; }
		}
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// A null input returns "Invalid Value", and a type matched by no case returns null.
		/// </summary>
		public string ToEng(string value)
		{
			if (value == null) { return "Invalid Value"; }
			// Splits the hex text into one number per two-digit byte, which the ASC and BCD
			// branches use. A value already in the "$" key form is left to the ENM branch.
			ulong[] Value_ = new ulong[(int)Math.Ceiling(((float)value.Length / 2))];
			string tmpStr = "";

			// Parses two hex digits per slot; an odd-length input leaves a single digit in the
			// last slot.
			for (int i = 0; i < Value_.Length && i * 2 < value.Length && !value.StartsWith("$"); i++)
			{
				tmpStr = value.Substring(i * 2, Math.Min(2,(value.Length - (i * 2))));
				Value_[i] = ulong.Parse(tmpStr, System.Globalization.NumberStyles.HexNumber);
			}

			StringBuilder tmp = new StringBuilder(value.Length);

			byte[] tmpBuf;
			int tmpInt;

			switch (type)
			{
				case DatabaseSignalType.ASC:
					foreach (ulong UL in Value_)
					{
						tmpInt = (int)UL;
						// Each byte becomes one character of its code, so "4142" gives "AB".
						tmp.Append((char)tmpInt);
					}
					return tmp.ToString();
				case DatabaseSignalType.BCD:
					// Each byte holds two decimal digits, so 0x42 reads "42".
					foreach (ulong UL in Value_)
					{
						tmpInt = (int)UL;
						tmp.Append(tmpInt.ToString("X2"));
					}
					return tmp.ToString();
				case DatabaseSignalType.BLN:
					if (int.Parse(value) != 0) { return "True"; }
					return "False";
				case DatabaseSignalType.ENM:
					if (!value.StartsWith("$"))
					{
						// Normalises to the key form with at least one hex digit, so "0A" becomes
						// "$A".
						value = "$" + (int.Parse(value, System.Globalization.NumberStyles.HexNumber)).ToString("X1");
					}
					if (!values.ContainsKey(value))
					{
						// Stores the placeholder in the shared table, so later lookups of the same
						// key find it.
						values.Add(value, "No entry in value table");
					}
					return values[value];
				case DatabaseSignalType.PKT:
					return value + " (packet)";
				case DatabaseSignalType.DFP:
					{
						// Reinterprets the parsed bits as a double through BitConverter, so the
						// result follows the machine's byte order.
						tmpBuf = BitConverter.GetBytes(ulong.Parse(value, System.Globalization.NumberStyles.HexNumber));
						double DFP_ = BitConverter.ToDouble(tmpBuf, 0) * factor + offset;
						return DFP_.ToString();
					}
				case DatabaseSignalType.SFP:
					// Only the low four bytes, in machine byte order, are read as a float.
					tmpBuf = BitConverter.GetBytes(ulong.Parse(value, System.Globalization.NumberStyles.HexNumber));
					double SFP_ = BitConverter.ToSingle(tmpBuf, 0) * factor + offset;
					return SFP_.ToString();
				case DatabaseSignalType.SNM:
					long tmpLong = long.Parse(value, System.Globalization.NumberStyles.HexNumber);
					// Treats the top bit of the signal's size as the sign. For example, size 12
					// and "0FFF" give 4095; XOR 0xFFF gives 0, then (0 + 1) * -1 = -1.
					if ((tmpLong & 1L<<(size-1)) != 0)
					{
						tmpLong ^= (long)(ulong.MaxValue >> (64 - size));
						tmpLong = (tmpLong+1) * -1;
					}
					float SNM_ = (float)(tmpLong * factor + offset);
					return SNM_.ToString();
				case DatabaseSignalType.UNM:
					float UNM_ = (float)(ulong.Parse(value, System.Globalization.NumberStyles.HexNumber) * factor + offset);
					return UNM_.ToString();
			}
			return null;
		}

		/// <summary>
		/// Accepts hex with optional spaces or dashes, for example "AB CD" or "AB-CD".
		/// </summary>
		public string getRawValue(string Data)
		{
			string Value = "";
			int Bytes;
			byte[] Bytez;
			StringBuilder Value_ = new StringBuilder();

			// Keeps only the bits at and above the start bit's position in its byte; StartBit 10
			// gives 10 % 8 = 2 and a mask of 0xFC.
			byte StartB = Convert.ToByte(0xFF - ((1 << StartBit % 8) - 1));
			if (Data.Contains(" ")) Data = Data.Replace(" ", "");
			if (Data.Contains("-")) Data = Data.Replace("-", "");

			byte EndB;
			byte[] Payload = new byte[Data.Length/2];
			for (int i = 0; i < Data.Length; i += 2)
			{
				Payload[i/2] = byte.Parse(Data.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
			}

			int ByteIndex = StartBit / 8;

			if (ByteOrder == DatabaseByteOrder.Intel)
			{
				if (StartBit % 8 == 0)
				{
					// Bytes is the number of bytes the signal touches, the ceiling of (size +
					// StartBit % 8) / 8.
					Bytes = this.size / 8;
					if (this.size % 8 != 0) Bytes++;
				}
				else
				{
					Bytes = (this.size + StartBit % 8) / 8;
					if ((this.size + StartBit % 8) % 8 != 0) Bytes++;
				}

				if ((this.StartBit + this.size) % 8 != 0)
				{
					// Keeps only the bits below the signal's end inside its last byte; an end on a
					// byte boundary keeps the whole byte.
					EndB = Convert.ToByte((1 << ((this.StartBit + this.size) % 8)) - 1);
				}
				else EndB = 0xFF;

				Bytez = new byte[Bytes];
				// Pads a short payload with zero bytes so the copy below stays in range.
				if (Payload.Length < ByteIndex + Bytes)
				{
					byte[] tmpBytes = new byte[ByteIndex + Bytes];
					for (int i = 0; i < Payload.Length; i++) tmpBytes[i] = Payload[i];
					Payload = tmpBytes;
				}

				for (int i = 0; i < Bytes; i++)
				{
					Bytez[i] = Payload[ByteIndex + i];
				}
				Bytez[0] = Convert.ToByte(Bytez[0] & StartB);
				Bytez[Bytes - 1] = Convert.ToByte(Bytez[Bytes -1] & EndB);
				byte[] reversedBytez = new byte[Bytez.Length];
				// Reverses the bytes so the most significant comes first. Worked example: StartBit
				// 4, size 8, data "ABCD" gives masked bytes A0 and 0D, reversed "0DA0", then
				// shifted right by 4 to "DA".
				for (int i = 0; i < Bytez.Length; i++) reversedBytez[i] = Bytez[Bytez.Length - 1 - i];
				Bytez = reversedBytez;
			}
			else if (ByteOrder == DatabaseByteOrder.Motorola)
			{
				if (StartBit % 8 == 0 && this.size % 8 == 0) // signal runs along byte boundries
				{
					Bytes = this.size / 8;
					EndB = 0xFF;
				}
				else if (StartBit % 8 == 0)
				{
					Bytes = 1 + (this.size - StartBit % 8) / 8;
					EndB = Convert.ToByte((1 << ((this.StartBit + this.size) % 8)) - 1);
				}
				else
				{
					Bytes = 1 + (this.size - StartBit % 8) / 8;
					if ((this.size - StartBit % 8) % 8 != 0 && this.size > 8) Bytes++;
					if ((this.StartBit + this.size) % 8 == 0)
					{
						EndB = 0xFF;
					}
					else
					{
						EndB = Convert.ToByte((1 << ((this.StartBit + this.size) % 8)) - 1);
					}
				}
				// Motorola signals run backward from the start byte, so the copy begins Bytes - 1
				// bytes earlier and already has the most significant byte first.
				int startOffset = ByteIndex - Bytes + 1;
				Bytez = new byte[Bytes];
				for (int i = 0; i < Bytes; i++)
				{
					Bytez[i] = Payload[startOffset+i];
				}
				Bytez[Bytes-1] = Convert.ToByte(Bytez[Bytes - 1] & StartB);
				Bytez[0] = Convert.ToByte(Bytez[0] & EndB);
			}
			else return "00";
			for (int i = 0; i < Bytes; i++)
			{
				Value_.Append(Bytez[i].ToString("X2"));
			}

			// ulong.Parse throws an OverflowException when the bytes hold more than 64 bits.
			ulong tmpBytez = ulong.Parse(Value_.ToString(), System.Globalization.NumberStyles.HexNumber);
			tmpBytez >>= StartBit % 8;
			Value = tmpBytez.ToString("X");
			// Pads to an even number of digits so the result splits into whole bytes.
			if (Value.Length % 2 != 0) Value = '0' + Value;
			return Value;
		}
	}
}
