using System;
using System.Linq;
using System.Text;

namespace VisualGDBExpressions
{
	/// <summary>
	/// Describes how expression value should be formatted.
	/// </summary>
	public struct ValueFormattingOptions
	{
		/// <summary>
		/// The dispatch recognises 16, 8 and 2; any other value formats as decimal.
		/// </summary>
		public int Radix;

		/// <summary>
		/// If turned on, escaped 8-bit characters inside string literals that form UTF-8 sequences will be decoded
		/// to the corresponding Unicode characters.
		/// </summary>
		public bool Unescape8BitChars;
		/// <summary>
		/// If turned on, integral values should have both hex and decimal representations.
		/// </summary>
		public bool ShowHexAndDec;
		/// <summary>
		/// If not set to null, integral values should be formatted with grouping separators.
		/// </summary>
		public string GroupSeparator;

		/// <summary>
		/// Used to support formats like 0x1234 (0300).
		/// </summary>
		public int SecondaryRadix;
		
		public ValueFormattingOptions(int radix, bool unescape8BitChars, bool showHexAndDec = false, string groupSeparator = null)
		{
			Radix = radix;
			Unescape8BitChars = unescape8BitChars;
			ShowHexAndDec = showHexAndDec;
			GroupSeparator = groupSeparator;
			SecondaryRadix = 0;
		}
	}

	/// <summary>
	/// Represents an arbitrary memory region/register/value.
	/// </summary>
	public abstract class ExpressionValue
	{
		/// <summary>
		/// Creates a string representation of the expression.
		/// </summary>
		/// <param name="options"></param>
		/// <returns></returns>
		public abstract string ToString(ValueFormattingOptions options);

		public override string ToString()
		{
			return ToString(new ValueFormattingOptions(10, false));
		}
		
		public object VSPropertyObject;

		/// <summary>
		/// Represents a value that is displayed as is, ignoring the formatting options.
		/// </summary>
		public class Custom : ExpressionValue
		{
			/// <summary>
			/// Value to display.
			/// </summary>
			string _Value;

			public Custom(string val)
			{
				_Value = val;
			}

			public override string ToString(ValueFormattingOptions options)
			{
				//Ignore formatting options
				return _Value;
			}
		}

		public class FloatingPoint : Custom
		{
			public readonly double ParsedValue;

			public FloatingPoint(double parsedValue, string val) : base(val)
			{
				ParsedValue = parsedValue;
			}
		}

		/// <summary>
		/// Collects the raw bytes of one UTF-8 sequence, at most 6, and appends the decoded text
		/// once the sequence length implied by the lead byte is reached.
		/// </summary>
		class UTF8Accumulator
		{
			static readonly Encoding _StrictUTF8 = new UTF8Encoding(false, true);
			byte[] _Buffer = new byte[6];
			StringBuilder _Builder;
			int _SequenceLength;
			int _Stored;

			public UTF8Accumulator(StringBuilder result)
			{
				_Builder = result;
			}

			public bool ConsumeByte(byte val)
			{
				try
				{
					// The first byte of a sequence fixes how many bytes it needs.
					if (_Stored == 0)
						_SequenceLength = Math.Min(GetUTF8SequenceLength(val), _Buffer.Length);

					if ((_SequenceLength != 0) && _Stored < _SequenceLength)
						_Buffer[_Stored++] = val;

					if (_Stored >= _SequenceLength)
					{
						// Throws on malformed input instead of substituting replacement characters.
						_Builder.Append(_StrictUTF8.GetString(_Buffer, 0, _SequenceLength));
						_SequenceLength = _Stored = 0;
					}

					return true;
				}
				catch
				{
					// Writes back the bytes before this one; the caller writes back this one.
					_Stored--;
					Flush();
					return false;
				}
			}

			public void Flush()
			{
				// Writes any incomplete sequence back as \xNN escapes before normal text
				// continues.
				for (int i = 0; i < _Stored; i++)
					_Builder.Append(string.Format("\\x{0:x2}", _Buffer[i]));
				_SequenceLength = _Stored = 0;
			}
		}

		/// <summary>
		/// Represents any integral value, including pointers and enums. [Enum should not be a separate class because different type
		/// formatters must be allowed to format it as they want].
		/// </summary>
		public class Integral : ExpressionValue
		{
			ulong _Value;
			bool _Signed;
			int _SizeInBits;
			bool _ForceHex;
			string _Suffix;

			public Integral(ulong val, bool isSigned, int sizeInBits, bool forceHex, string suffix)
			{
				_Value = val;
				_Signed = isSigned;
				if (sizeInBits < 0)
					sizeInBits = 32;
				_SizeInBits = sizeInBits;
				_Suffix = suffix;
				_ForceHex = forceHex;
			}

			public string Suffix
			{
				get
				{
					return _Suffix;
				}
			}

			public bool IsSigned
			{
				get
				{
					return _Signed;
				}
			}

			public int SizeInBits
			{
				get
				{
					return _SizeInBits;
				}
			}

			public ulong Value
			{
				get
				{
					return _Value;
				}
			}

			public bool IsPointer
			{
				get
				{
					return _ForceHex;
				}
			}

			string FormatMainValue(int specificRadix)
			{
				// Masks the value down to its declared width. A shift by 64 wraps in C#, so widths
				// 64 and 0 are set to all ones explicitly. Width 0 therefore applies no masking.
				ulong mask = (1ul << _SizeInBits) - 1;
				if (_SizeInBits == 64 || _SizeInBits == 0)
					mask = ulong.MaxValue;
				string description;

				ulong maskedValue = (_Value & mask);
				
				if (specificRadix == 16 || _ForceHex)
				{
					// Pads to the width: 32 bits gives 8 hex digits, 12 bits gives 3.
					int digitsForSize = (_SizeInBits + 3) / 4;
					description = string.Format("0x{0:x" + digitsForSize + "}", maskedValue);
				}
				else if (specificRadix == 8)
				{
					description = "0" + Convert.ToString((Int64)maskedValue, specificRadix);
				}
				else if (specificRadix == 2)
				{
					// Pads with zeros to the width: 8 bits gives 8 binary digits.
					description = "0b" + Convert.ToString((Int64)maskedValue, specificRadix).PadLeft(_SizeInBits, '0');
				}
				else if (!_Signed)
				{
					description = string.Format("{0}", maskedValue);
				}
				else
				{
					// If the sign bit is set, the value is negated within the width. For example,
					// 8-bit 0xFF becomes -(0x00+1) = -1.
					ulong signmask = (1ul << (_SizeInBits - 1));
					if ((_Value & signmask) == 0)
						description = string.Format("{0}", maskedValue);
					else
						description = string.Format("-{0}", ((~maskedValue + 1) & mask));
				}

				return description;
			}

			string FormatMainValue(int specificRadix, string separator)
			{
				return InsertGroupSeparator(FormatMainValue(specificRadix), specificRadix, separator);
			}

			public override string ToString(ValueFormattingOptions options)
			{
				string mainValue = FormatMainValue(options.Radix, options.GroupSeparator);
				int secondRadix = options.SecondaryRadix;

				// Hex and decimal display pairs decimal with hex, and any other radix with
				// decimal. An explicit SecondaryRadix takes precedence.
				if(options.ShowHexAndDec && secondRadix == 0)
					secondRadix = options.Radix == 10 ? 16 : 10;

				if (secondRadix != 0)
				{
					string secondValue = FormatMainValue(secondRadix, options.GroupSeparator);
					mainValue = mainValue + " (" + secondValue + ")";
				}

				// A zero value never shows its suffix.
				if (_Suffix == null || _Value == 0)
					return mainValue;

				return mainValue + RecodeEscapedSpecialChars(_Suffix, options);
			}
		}

		static int GetGroupSize(int radix)
		{
			switch (radix)
			{
				case 10:
					return 3;
				case 16:
					return 4;
				case 2:
					return 4;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Inserts a separator character after each 3/4 decimal/hexadecimal/binary digits in a number.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="radix"></param>
		/// <returns></returns>
		public static string InsertGroupSeparator(string value, int radix, string separator)
		{
			if (!string.IsNullOrEmpty(separator))
			{
				int groupSize = GetGroupSize(radix);
				if (groupSize > 0)
				{
					StringBuilder ret = new StringBuilder();
					// Groups are built right to left by inserting at the front. The loop stops at
					// the first non-hex character, such as the x in "0x", or at any letter of a
					// binary value, such as the b in "0b", and keeps that prefix intact.
					ret.Capacity = value.Length * 2;
					int currentGroupSize = 0;

					for (int i = 0; i < value.Length; i++)
					{
						char ch = char.ToLower(value[value.Length - 1 - i]);
						if (!char.IsDigit(ch))
						{
							if (ch < 'a' || ch > 'f' || value.StartsWith("0b"))
							{
								ret.Insert(0, value.Substring(0, value.Length - i));
								break;
							}
						}

						// Adds the separator before each new group. With a group size of 3,
						// "1234567" becomes "1,234,567".
						if (currentGroupSize++ >= groupSize)
						{
							ret.Insert(0, separator);
							currentGroupSize = 1;
						}
						ret.Insert(0, ch);
					}
					return ret.ToString();
				}
			}
			return value;
		}

		/// <summary>
		/// For a lead byte, counts its leading one bits, which give the sequence length: 0xC3 gives
		/// 2 and 0xE2 gives 3. An ASCII byte gives 1, and the result is capped at 6.
		/// </summary>
		static int GetUTF8SequenceLength(byte ch)
		{
			if (ch < 0x80)
				return 1;

			byte length = 1;
			byte topbit = 0x40;
			while (length <= 6)
			{
				if ((ch & topbit) == 0)
					return length;

				length++;
				topbit = (byte)(topbit >> 1);
			}

			return 6;
		}

		static string RecodeEscapedSpecialChars(string str, ValueFormattingOptions options)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.Capacity = str.Length * 2;
				var utf8 = new UTF8Accumulator(sb);

				bool inLiteral = false;

				// Only escapes that follow a quote character are recoded; text before the first
				// quote is copied as is.
				for(int i = 0; i < str.Length; i++)
				{
					if (str[i] == '"' || str[i] == '\'')
						inLiteral = true;
					else if (inLiteral && (str[i] == '\\'))
					{
						// Needs at least three characters after the backslash, so an escape at the
						// very end stays literal.
						if (i < str.Length - 3)
						{
							if (str[i + 1] == 'x' || (str[i + 1] >= '0' && str[i + 1] <= '9'))
							{
								bool isHex = str[i + 1] == 'x';
								string val = isHex ? str.Substring(i + 2, 2) : str.Substring(i + 1, 3);
								try
								{
									int intVal = Convert.ToInt32(val, isHex ? 16 : 8);
									// Advances past the three characters after the backslash.
									// Together with the loop increment, this skips the whole
									// escape.
									i += 3;
									// Bytes above 127 go to the UTF-8 accumulator only when
									// unescaping is enabled. Otherwise, or if decoding fails, the
									// escape is written out again in the display radix.
									if(!options.Unescape8BitChars || (intVal <= 127) || !utf8.ConsumeByte((byte)intVal))
									{
										// Pending bytes go first, so the escapes stay in order.
										utf8.Flush();
										if(options.Radix == 16)
											sb.AppendFormat("\\x{0:x2}", intVal);
										else
											sb.AppendFormat("\\{0}", Convert.ToString(intVal, 8).PadLeft(3, '0'));
									}
									continue;
								}
								catch { }
							}
						}

						if (i < str.Length - 1)
						{
							if (str[i + 1] == '\'' || str[i + 1] == '"' || str[i + 1] == '\\')
							{
								// Flushes any pending bytes first, so they are not decoded across
								// an escaped quote or backslash.
								utf8.Flush();
								sb.Append(str[i]);
								sb.Append(str[i + 1]);
								i++;
								continue;
							}
						}
					}

					utf8.Flush();
					sb.Append(str[i]);
				}

				return sb.ToString();
			}
			catch
			{
				return str;
			}
		}

		/// <summary>
		/// Represents an arbitrary composition of other values, numbers, strings, chars, spaces, etc.
		/// </summary>
		public class Composite : ExpressionValue
		{
			public Composite(string exactText)
			{
				_ExactText = exactText;
			}

			/// <summary>
			/// Final representation of the value.
			/// </summary>
			string _ExactText;

			public override string ToString(ValueFormattingOptions options)
			{
				return _ExactText;
			}
		}
	}
}
